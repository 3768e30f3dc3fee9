using UnityEngine;
using UnityEngine.UI;

//The Spawner For Words to Be Inserted
public class WordSpawner : MonoBehaviour
{
    public GameObject wordPrefab;
    public GameObject containerPrefab;
    public Transform wordCanvas;

    /// <summary>
    /// Integer Random.Range excludes the max, so x runs 60 to 799; y is fixed at 2800 in world
    /// space.
    /// </summary>
    public Container SpawnWord()
    {
        //Adds new word container to the world spawn location of 
        //a random x coordinate in the longer beam of light at the top
        var go = Instantiate(
            containerPrefab, 
            new Vector3(Random.Range(60, 800), 2800), 
            Quaternion.identity, 
            wordCanvas);
        // Returns null if the container prefab has no Container component.
        return go.GetComponent<Container>();
    }
}
