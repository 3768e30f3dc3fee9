/*
 * Holds leaderboard rows fetched by SQLManager's CoGetLeaderboard coroutine and turns them into
 * LeaderboardClone rows under a layout group. Opening starts the fetch and shows the canvas, and
 * LoadLeaderboard expects leaderboardArrayList to be filled by then; it sets the player's own rank
 * and builds up to 50 rows. Closing stops the fetch coroutine, destroys the tagged clones and
 * hides the canvas. Row 0 of the list is treated as a header and skipped in both loops.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LeaderboardManager : MonoBehaviour
{
    [Serializable]
    public class DataArray
    {
        public List<string> data;
    }

    public List<LeaderboardManager.DataArray> leaderboardArrayList;
    public GameObject leaderboardCanvas;
    public Transform leaderboardClonePrefab;
    public LayoutGroup leaderboardHolder;
    public PlayerData playerRow;

    public static LeaderboardManager instance = null;
    Coroutine refresh;

    void Start()
    {
        instance = this; 
    }

    public void RefreshLeaderboard()
    {
        refresh = StartCoroutine(SQLManager.instance.CoGetLeaderboard());
    }

    /// <summary>
    /// Loads leaderboard data to leaderboardCloneObject
    /// </summary>
    public void LoadLeaderboard()
    {

        int count = 0;
        // Row 0 is skipped, so a cap of 51 yields at most 50 ranked rows, ranks 1 to 50.
        if (leaderboardArrayList.Count >= 51)
        {
            count = 51;
        }
        else
        {
            count = leaderboardArrayList.Count;
        }

        SetPlayerRow();

        //start 1 is to neglect first column
        for (int i = 1; i < count; i++)
        {
            Transform leaderboardClone = Instantiate(leaderboardClonePrefab, leaderboardHolder.transform.position, leaderboardHolder.transform.rotation);
            leaderboardClone.SetParent(leaderboardHolder.transform, false);
            leaderboardClone.GetComponent<LeaderboardClone>().leaderboardArray = leaderboardArrayList[i];
            // The list index doubles as the rank, so the first data row gets rank 1.
            leaderboardClone.GetComponent<LeaderboardClone>().rank = i;
        }
    }

    public void SetPlayerRow()
    {
        // Searches the whole list, not just the 50 shown rows; if no row matches the player's
        // name, playerRow is left unchanged.
        for (int i = 1; i < leaderboardArrayList.Count; i++)
        {
            if (leaderboardArrayList[i].data[0] == NameChecker.instance.GetPlayerName())
            {
                playerRow.rank = i;
                playerRow.Refresh();
                return;
            }
        }
    }

    /// <summary>
    /// Removes clones with leaderboardClone tag
    /// </summary>
    public void RemoveLeaderboardClone()
    {
        GameObject[] clones = GameObject.FindGameObjectsWithTag("LeaderboardClone");
        if (clones != null)
        {
            for (int i = 0; i < clones.Length; i++)
            {
                Destroy(clones[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Calls RefreshLeaderboard, refreshes canvasObject
    /// </summary>
    public void OpenLeaderboard()
    {
        RefreshLeaderboard();
        leaderboardCanvas.SetActive(true);
    }

    public void CloseLeaderboard()
    {
        StopCoroutine(refresh);
        RemoveLeaderboardClone();
        leaderboardCanvas.SetActive(false);
    }
}
