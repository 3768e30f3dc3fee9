/*
 * Each frame, unless the game is paused or over, or a boss stage has bossUp false, sends every
 * character typed that frame to WordManager.InputLetter, lowercased and in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordInput : MonoBehaviour
{
    public WordManager wordManager;

    void Update()
    {
        if (!wordManager.GetIsPaused() && !wordManager.GetOver())
        {
            if(!WordManager.bossStage || WordManager.bossUp)
            {
                string keysPressed = Input.inputString;

                for (int i = 0; i < keysPressed.Length; i++)
                {
                    wordManager.InputLetter(char.ToLower(keysPressed[i]));
                }
            }
        }
    }
}
