using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the road: the player never moves up, so the level chunks scroll down by the distance it
/// drove, one unit a metre. Chunks are laid above the top one and removed once gone below; the
/// difficulty grows with the distance and speeds up the cars and the player.
/// </summary>
public class LevelRunner : MonoBehaviour
{
    public UserInterface main_interface;
    public PlayerControl player;
    public List<RectTransform> chunk_prefabs = new List<RectTransform>();

    // Metres for each difficulty step, and the speed ratio each step adds.
    public float difficulty_distance = 100f;
    public float speed_per_difficulty = 0.1f;

    private List<RectTransform> chunks = new List<RectTransform>();
    private Vector3 player_start;
    private float distance;
    private int difficulty = 1;

    void Awake()
    {
        player_start = player.transform.localPosition;
        player.action_crashed = main_interface.ShowGameover;
    }

    void Update()
    {
        // Nothing runs before the first Reset.
        if (SingletonGlobal.IsPaused() || chunks.Count == 0)
        {
            return;
        }
        float moved = player.GetElapsedSpeed();
        distance += moved;
        difficulty = 1 + Mathf.FloorToInt(distance / difficulty_distance);
        player.speed_ratio = SpeedRatio();

        foreach (var chunk in chunks)
        {
            chunk.localPosition += Vector3.down * moved;
        }

        // The window is one chunk high, centred on y zero: the next chunk is laid as the top
        // one's upper edge reaches it.
        var top = chunks[chunks.Count - 1];
        if (top.localPosition.y <= 0f)
        {
            AddChunk(top.localPosition.y + top.sizeDelta.y);
        }

        var bottom = chunks[0];
        if (bottom.localPosition.y < -bottom.sizeDelta.y && !System.Array.Exists(bottom.GetComponentsInChildren<AIControl>(), car => car.OnScreen()))
        {
            chunks.RemoveAt(0);
            Destroy(bottom.gameObject);
        }

        main_interface.SetScore(difficulty, Mathf.FloorToInt(distance));
    }

    public void SetCharacter(SingletonGlobal.Character character)
    {
        player.SetCharacter(character);
    }

    public void Reset()
    {
        foreach (var chunk in chunks)
        {
            Destroy(chunk.gameObject);
        }
        chunks.Clear();

        player.transform.localPosition = player_start;
        player.Continue();
        distance = 0f;
        difficulty = 1;
        player.speed_ratio = SpeedRatio();
        AddChunk(0f);
    }

    public void Continue()
    {
        player.Continue();
    }

    void AddChunk(float y)
    {
        var chunk = Instantiate(chunk_prefabs[Random.Range(0, chunk_prefabs.Count)]);
        chunk.SetParent(transform);
        chunk.localPosition = new Vector3(0f, y, 0f);
        chunk.localScale = Vector3.one;
        chunk.gameObject.SetActive(true);

        // Hides what is above the difficulty, then starts the cars left.
        foreach (var random in chunk.GetComponentsInChildren<RandomDifficulty>())
        {
            random.CheckDifficulty(difficulty);
        }
        foreach (var car in chunk.GetComponentsInChildren<AIControl>())
        {
            car.Init();
            car.speed_ratio = SpeedRatio();
        }
        chunks.Add(chunk);
    }

    float SpeedRatio()
    {
        return 1f + (difficulty - 1) * speed_per_difficulty;
    }
}
