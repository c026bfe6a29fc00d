/*
 * Holds serializable player save data with defaults, and a static table of progress required per
 * level that SetupProgressRequired can replace with a geometric series scaled to a total.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataUser
{
    public static int PREMIUM_REWARD = 500;
    public static int POINT_PER_LEVEL = 100;

    public int level = 1;
    public float volume = 1f;
    public float muted_volume = 1f;
    public int total_distance = 0;
    public int progress = 0;
    public float tmp_progress = 0;
    public int points = 0;
    public bool premium = false;
    public bool premium_reward_claimed = false;
    public List<string> unlocked_list = new List<string>();
    /// <summary>
    /// Static, so one table is shared by all instances and is not saved with them.
    /// </summary>
    public static int[] PROGRESS_REQUIRED = new int[] { 40, 47, 55, 65, 77, 91, 108, 127, 150, 177, 209, 247, 291, 343, 405, 478, 656, 666, 786, 928, 1095, 1292, 1525, 1800, 2124, 2506, 2957, 3490, 4118, 4860 };

    /// <summary>
    /// Entry i is ratio^i times total/sum, truncated to an int, e.g. count 3, ratio 2 and total 70
    /// give terms 1, 2 and 4, sum 7 and factor 10, so 10, 20 and 40; truncation can make the
    /// entries add up to less than total, and count must be at least 1.
    /// </summary>
    public static void SetupProgressRequired(int count = 35, float ratio = 1.18f, int total = 32000)
    {
        int[] progress_required = new int[count];

        float[] list = new float[count];
        float mul = 1;
        float sum = mul;
        list[0] = mul;

        for (var i = 1; i < count; i++)
        {
            mul *= ratio;
            list[i] = mul;
            sum += mul;
        }

        var dist_ratio = total / sum;

        for (var i = 0; i < count; i++)
        {
            progress_required[i] = (int)(list[i] * dist_ratio);
        }

        PROGRESS_REQUIRED = progress_required;
    }

}
