using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;

public class WordVisual : MonoBehaviour
{
    public Text text;

    RectTransform rect;

    //Initialize rect
    void Start()
    {
        // This can return this object's own RectTransform, since the search checks itself first.
        rect = GetComponentInChildren<RectTransform>();
    }

    public void SetText(char ch)
    {
        text.text = ch.ToString();
    }

    //Starts a method for when the word/character is destroyed/defeated
    public void Kill()
    {
        StartCoroutine(MoveToCenter());
    }

    //Lets the letter pieces drag to the center overtop one another when destroyed
    IEnumerator MoveToCenter()
    {
        //Gets the original position to size each step
        var posX = rect.localPosition.x;

        //Value to prevent infinite loop overtime
        int count = 0;

        //Until the letter is back in place
        while (rect.localPosition.x > 0.05f || rect.localPosition.x < -0.05f)
        {
            //Move based off of if it's to the left or the right
            if (rect.localPosition.x > 0)
            {
                // Both sides step by a quarter of the starting offset, so x reaches about zero in
                // four steps: 8 gives 6, 4, 2, 0.
                rect.localPosition += (posX/4) * Vector3.left;
            }
            else
            {
                rect.localPosition += (posX/4) * Vector3.left;
            }
            // The loop stops after the fourth step, so the letter is destroyed within four frames
            // even if x misses the 0.05 band.
            count++;
            //Failsafe for prevention of infinite looping
            if(count > 3)
                break;

            yield return null;
        }

        //Destroys game object after animation
        Destroy(gameObject);
    }
}
