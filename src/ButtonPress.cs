/*
 * Forwards a pressed on-screen letter key to the WordManager, but only while the game is neither
 * paused nor over, and during a boss stage only once the boss is up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonPress : MonoBehaviour, IPointerDownHandler
{
    public char alphabet;
    public WordManager wordManager;
    Button button;

	void Start()
	{
        button = GetComponent<Button>();
    }

    /// <summary>
    /// Runs on pointer down rather than on release, so the letter is sent as soon as the key is
    /// touched.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (wordManager != null && !wordManager.GetIsPaused() && !wordManager.GetOver())
        {
            if (!WordManager.bossStage || WordManager.bossUp)
            {
                wordManager.InputLetter(alphabet);
            }
        }
    }

    private void OnDestroy()
    {
        
    }

    private void AlphabetInput()
    {
        if (wordManager != null && !wordManager.GetIsPaused() && !wordManager.GetOver())
        {
            wordManager.TypeLetter(alphabet);
        }
    }
}
