/*
 * Writes the basic-mode high score into the attached Text in Start and on each UpdateScore call;
 * for any mode other than 2 the text is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetScore : MonoBehaviour
{
    public int mode;
    
    private string[] data = new string[]{"spellingHighScore", "syllabusHighScore", "basicHighScore"};

	void Start()
	{
        UpdateScore();
	}

    public void UpdateScore()
    {
        if(mode == 2)
        {
            GetComponent<Text>().text = "" + GameManager.GetBasicScore();
        }
    }
}
