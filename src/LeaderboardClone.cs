/*
 * Fills one leaderboard row from the row data and rank that LeaderboardManager assigns after
 * instantiating it, then tags it so RemoveLeaderboardClone can find and destroy it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardClone : MonoBehaviour
{
    public Text rankText;
    public Text nameText;
    public Text scoreText;
    public Image rankBg;
    public int rank;
    public Sprite[] rankBackground;

    [HideInInspector]
    public LeaderboardManager.DataArray leaderboardArray;

    // Use this for initialization
    void Start()
    {
        nameText.text = leaderboardArray.data[0];
        scoreText.text = leaderboardArray.data[1];

        rankText.text = string.Empty + rank;
        // Only ranks 1 to 3 get a sprite, at index rank-1, so rank 2 uses rankBackground[1].
        if (rank >= 1 && rank <= 3)
        {
            rankBg.sprite = rankBackground[rank-1];
        }
        else
        {
            rankBg.enabled = false;
        }

        this.gameObject.tag = "LeaderboardClone";
    }
}
