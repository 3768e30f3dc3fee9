/*
 * Shows the local player's row: the name and basic score at start, and on Refresh also the rank
 * set by LeaderboardManager.SetPlayerRow.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerData : MonoBehaviour
{
    public Text rankText;
    public Text nameText;
    public Text scoreText;
    public Image rankBg;
    public int rank;
    public Sprite[] rankBackground;

    // Use this for initialization
    void Start()
    {
        nameText.text = NameChecker.instance.GetPlayerName();
        scoreText.text = GameManager.GetBasicScore().ToString();
    }

    public void Refresh()
    {
        nameText.text = NameChecker.instance.GetPlayerName();
        scoreText.text = GameManager.GetBasicScore().ToString();

        rankText.text = string.Empty + rank;
        if (rank >= 1 && rank <= 3)
        {
            rankBg.sprite = rankBackground[rank - 1];
            // The image is re-enabled because an earlier refresh may have hidden it.
            rankBg.enabled = true;
        }
        else
        {
            rankBg.enabled = false;
        }
    }
}
