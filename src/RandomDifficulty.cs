/*
 * Keeps this object active or turns it off by comparing a given value with difficulty, at random.
 */
using UnityEngine;


public class RandomDifficulty : MonoBehaviour
{
    public int difficulty = 1;

    public void CheckDifficulty(int diff)
    {
        difficulty = Mathf.Max(difficulty, 1);

        var sure = false;

        // Difficulty 1 always stays active. Otherwise it needs diff ≥ difficulty, with chance 0.5
        // + (diff − difficulty)/difficulty: difficulty 4 gives 0.5 at diff 4 and reaches 1 at diff
        // 6.
        if (difficulty == 1)
            sure = true;
        else if (diff >= difficulty) 
        {
            var ratio = 0.5f + ((float)diff - difficulty) / difficulty;
            sure = Random.value < ratio; 
        }

        gameObject.SetActive(sure);
    }
}
