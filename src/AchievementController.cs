using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records achievement progress, completes each achievement once at its goal, and keeps the
/// server's copy in step. Progress is static so it survives scene loads, like the Tutorial flags.
/// </summary>
public class AchievementController : MonoBehaviour
{
    public Achievement[] achievements;

    static int[] values;
    static bool[] completed;

    void Awake()
    {
        if (values == null)
        {
            values = new int[achievements.Length];
            completed = new bool[achievements.Length];
        }
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].value = values[i];
            achievements[i].isCompleted = completed[i];
        }
    }

    public void UpdateAchievements(string name, int value, WordManager wordManager)
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            Achievement achievement = achievements[i];
            if (achievement.name != name || achievement.isCompleted)
            {
                continue;
            }
            achievement.value = Mathf.Max(achievement.value, value);
            if (achievement.value >= achievement.goal)
            {
                achievement.isCompleted = true;
                wordManager.UnlockAchievement(achievement);
                wordManager.ShowAchievement(achievement.name);
            }
            Keep(i);
            // Saved under the player's name only when the account is linked, as high scores are.
            if (LoginManager.linked)
            {
                StartCoroutine(SQLManager.instance.CoSetAchievement(NameChecker.instance.GetPlayerName(), i, achievement.value, achievement.isCompleted ? "true" : "false"));
            }
        }
    }

    /// <summary>
    /// Takes the server's rows after the header (id, value, completed) and hands the result to the
    /// Tutorial, which unlocks what the completed achievements open.
    /// </summary>
    public void LoadAchievements(List<LeaderboardManager.DataArray> rows)
    {
        for (int i = 1; i < rows.Count; i++)
        {
            int id = Convert.ToInt32(rows[i].data[0]);
            achievements[id].value = Convert.ToInt32(rows[i].data[1]);
            achievements[id].isCompleted = Convert.ToBoolean(rows[i].data[2]);
            Keep(id);
        }
        GetComponent<Tutorial>().LoadAchievement(achievements);
    }

    public void ResetData()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].value = 0;
            achievements[i].isCompleted = false;
            Keep(i);
        }
    }

    void Keep(int i)
    {
        values[i] = achievements[i].value;
        completed[i] = achievements[i].isCompleted;
    }
}
