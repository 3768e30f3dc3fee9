using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The window listing each achievement with its progress; Open shows it and, called again, closes
/// it.
/// </summary>
public class AchievementWindow : MonoBehaviour
{
    public GameObject window;
    public Text[] entries;

    bool showing;

    public void Open()
    {
        showing = !showing;
        if (showing)
        {
            Achievement[] achievements = GetComponent<AchievementController>().achievements;
            for (int i = 0; i < entries.Length; i++)
            {
                Achievement achievement = achievements[i];
                entries[i].text = achievement.name + "  " + Mathf.Min(achievement.value, achievement.goal) + "/" + achievement.goal + (achievement.isCompleted ? "  Completed" : string.Empty);
            }
        }
        window.SetActive(showing);
    }

    public bool GetShowing()
    {
        return showing;
    }
}
