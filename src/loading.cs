/*
 * Animates an image through 30 sprites, one every two fixed steps; count 61 gives (61/2)%30 = 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class loading : MonoBehaviour
{

    public Image loadingText;
    public Sprite[] sprite;
    int count;

    // Use this for initialization
    void Start()
    {	
        count = 0;
    }

    void FixedUpdate()
    {
        loadingText.sprite = sprite[(count / 2) % 30];
        count++;
    }
}
