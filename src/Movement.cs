/*
 * Moves the object forward along local Z by the shared static speed each frame while play is not
 * paused and either the game is running unfrozen or a boss stage is active. On game over it hides
 * the sixth child, which Continue and Restart show again.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public Animator animator;

    public static float speed = 0.1f;

    public WordManager wordManager;

    // Update is called once per frame
    void Update()
    {
        if (!wordManager.GetIsPaused())
        {
            if ((!WordManager.freeze && !wordManager.GetOver()) || WordManager.bossStage)
            {
                // Speed is applied per frame, not per second.
                transform.Translate(0f, 0f, speed);
            }
        }

        if (wordManager.GetOver())
        {
            transform.GetChild(5).gameObject.SetActive(false);
        }
    }

    public void Continue()
    {
        transform.GetChild(5).gameObject.SetActive(true);
        GetComponentInChildren<ParticleSystem>().Stop();
    }

    public void Restart()
    {
        transform.position = new Vector3(40, 0, 108);

        transform.GetChild(5).gameObject.SetActive(true);
        GetComponentInChildren<ParticleSystem>().Stop();
    }
}
