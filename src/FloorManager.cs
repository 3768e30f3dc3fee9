/*
 * Streams ground segments along +z. While fewer than 15 floors are tracked, Update places a pair
 * of segments from the current prefab set at nextFloorPos and then advances that position 50
 * units. SetFloor picks the test or mount set from ScoreManager.prevStage and GameManager.mode,
 * and SetLight switches the matching light. DeleteFloor only frees a slot in the count and list,
 * and Restart destroys everything tracked so Update can refill from the reset position.
 * CreateFloor, GetPooledObject and InitFloor work on the separate inactive pool lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorManager : MonoBehaviour
{
    /// <summary>
    /// Counts the tracked floors and must stay equal to Floors.Count for the refill limit to work.
    /// </summary>
    public int floorCount;
    public ScoreManager scoreManager;
    public GameObject wallPrefab;

    /// <summary>
    /// Floors are kept in spawn order, so index 0 is the oldest segment.
    /// </summary>
    public List<GameObject> Floors;
    int currentFloor;

    public GameObject[] lighting;

    public GameObject[] floorPrefab;
    public GameObject[] floorPrefab2;

    public GameObject[] testPrefab;
    public GameObject[] testPrefab2;

    public GameObject[] bakePrefab;
    public GameObject[] bakePrefab2;

    public GameObject[] mountPrefab;
    public GameObject[] mountPrefab2;

    /// <summary>
    /// Set by SetFloor. It stays a zero rotation until one of the set switches in SetFloor runs.
    /// </summary>
    Vector3 floorRot;

    public List<GameObject> fores1;
    public List<GameObject> mount1;
    public List<GameObject> floor1;

    public List<GameObject> fores2;
    public List<GameObject> mount2;
    public List<GameObject> floor2;

    /// <summary>
    /// Not used.
    /// </summary>
    float spawnZ = 56f;
    float spawnZ2 = 50f;

    Vector3[] spawn = new Vector3[3] { new Vector3(0f, 0f, 49f), new Vector3(0f, 0f, 49f), new Vector3(0f, 0f, 49f) };
    Vector3[] rot = new Vector3[3] { new Vector3(-90f, 90f, 0f), new Vector3(-90f, 90f, 0f), new Vector3(-90f, 90f, 0f) };

    Vector3 pos1 = new Vector3(118, 0, -100);
    Vector3 pos2 = new Vector3(-20, 0, -56);
    Vector3 pos3 = new Vector3(40.7f, 0, -50);

    Vector3 nextFloorPos = new Vector3(40, 0, -50);

    // Use this for initialization
    void Start()
    {        
        floorCount = 0;
        SetFloor();
        SetLight();
    }

    // Update is called once per frame
    void Update()
    {
        // Adds two floors per frame. Starting from 0, the count goes 0, 2, … 14, 16 over eight
        // frames and stops at 16.
        if (floorCount < 15)
        {
            int rand = Random.Range(0, floorPrefab.Length);
            int rand2 = Random.Range(0, floorPrefab2.Length);

            // The two pieces of a pair share the same position and rotation, so they overlap and
            // form one segment.
            GameObject floor = Instantiate(floorPrefab[rand], nextFloorPos, Quaternion.Euler(floorRot));
            GameObject floor2 = Instantiate(floorPrefab2[rand2], nextFloorPos, Quaternion.Euler(floorRot));
            nextFloorPos = nextFloorPos + Vector3.forward * spawnZ2;

            floorCount += 2;

            Floors.Add(floor);
            Floors.Add(floor2);
        }
    }

    public void DeleteFloor()
    {
        // Drops the oldest entry without destroying its GameObject. On an empty list,
        // List.RemoveAt throws ArgumentOutOfRangeException.
        Floors.RemoveAt(0);
        floorCount--;
    }

    public void AddWall()
    {
        GameObject wall = Instantiate(wallPrefab, nextFloorPos, Quaternion.identity);
        Destroy(wall, 10);
    }

    public void SetFloor()
    {
        if (GameManager.mode == 3)
        {
            // In mode 3, stage 1 selects set 1 and stage 2 selects set 0. Any other stage leaves
            // currentFloor as it was.
            switch (scoreManager.prevStage)
            {
                case 1:
                    currentFloor = 1;
                    break;
                case 2:
                    currentFloor = 0;
                    break;
            }
        }
        else
        {
            // Stages 1–2 give set 1 and stages 3–4 give set 0. From stage 5 the parity decides: 5
            // gives 1 and 6 gives 0. Stages of 0 or below keep the previous value.
            switch (scoreManager.prevStage)
            {
                case 1:
                case 2:
                    currentFloor = 1;
                    break;
                case 3:
                case 4:
                    currentFloor = 0;
                    break;
                default:
                    if (scoreManager.prevStage >= 5)
                        currentFloor = scoreManager.prevStage % 2;
                    break;
            }
        }

        // currentFloor starts as 0 by default, so the first call can switch to the mount set.
        if (currentFloor == 0)
        {
            // Comparing references means switching happens only once per change, so nextFloorPos is
            // shifted only once.
            if (floorPrefab != mountPrefab)
            {
                floorPrefab = mountPrefab;
                floorPrefab2 = mountPrefab2;
                floorRot = new Vector3(-90, 0, 0);
                // Switching to the mount set moves the next spawn 50 units further along z, and
                // switching back to the test set pulls it back 50, so a round trip cancels out.
                nextFloorPos = nextFloorPos + Vector3.forward * spawnZ2;
            }
        }
        else if (currentFloor == 1)
        {
            if (floorPrefab != testPrefab)
            {
                floorPrefab = testPrefab;
                floorPrefab2 = testPrefab2;
                floorRot = new Vector3(-90, 0, 0);
                nextFloorPos = nextFloorPos - Vector3.forward * spawnZ2;
            }
        }
    }

    public void SetLight()
    {
        // lighting[1] goes with set 0 and lighting[0] with set 1, so the array needs at least two
        // entries.
        if (currentFloor == 0)
        {
            lighting[0].SetActive(false);
            lighting[1].SetActive(true);
        }
        else if (currentFloor == 1)
        {
            lighting[0].SetActive(true);
            lighting[1].SetActive(false);
        }
    }

    public void Restart()
    {
        // Destroys only the floors in Floors; pooled objects under this transform are left alone.
        foreach (GameObject floor in Floors)
        {
            Destroy(floor);
        }
        Floors.Clear();

        floorCount = 0;
        SetFloor();
        SetLight();
        // Resets rotation and position after SetFloor, which cancels the nextFloorPos shift made during
        // the restart.
        floorRot = new Vector3(-90, 0, 0);
        nextFloorPos = new Vector3(40, 0, -50);
    }

    /// <summary>
    /// j 0 searches floor1 and any other value searches floor2. The first inactive object is
    /// returned, or null if all are active or the list is empty.
    /// </summary>
    public GameObject GetPooledObject(int j)
    {
        if (j == 0)
        {
            for (int i = 0; i < floor1.Count; ++i)
            {
                if (!floor1[i].activeSelf)
                    return floor1[i];
            }
        }
        else
        {
            for (int i = 0; i < floor2.Count; ++i)
            {
                if (!floor2[i].activeSelf)
                    return floor2[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Places and activates a pooled floor at the current spawn point, but neither advances
    /// nextFloorPos nor changes floorCount.
    /// </summary>
    public void InitFloor(GameObject floor)
    {
        floor.transform.position = nextFloorPos;
        floor.transform.rotation = Quaternion.Euler(floorRot);
        floor.SetActive(true);
    }

    /// <summary>
    /// Creates two inactive copies of every prefab, parented to this object. Each first-set prefab
    /// j is paired with the second-set prefab j, so each second array must be at least as long as
    /// its first.
    /// </summary>
    public void CreateFloor()
    {
        GameObject floor;
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < testPrefab.Length; ++j)
            {
                floor = Instantiate(testPrefab[j], this.transform);
                fores1.Add(floor);
                floor.SetActive(false);

                floor = Instantiate(testPrefab2[j], this.transform);
                fores2.Add(floor);
                floor.SetActive(false);
            }

            for (int j = 0; j < mountPrefab.Length; ++j)
            {
                floor = Instantiate(mountPrefab[j], this.transform);
                mount1.Add(floor);
                floor.SetActive(false);

                floor = Instantiate(mountPrefab2[j], this.transform);
                mount2.Add(floor);
                floor.SetActive(false);
            }
        }
    }
}
