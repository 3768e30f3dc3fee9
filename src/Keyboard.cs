/*
 * Fits the on-screen keyboard and top HUD to the screen's aspect ratio once, in Start. SetNextKey
 * highlights the key for the next expected letter. Only one key image is enabled at a time: the
 * previous one is switched off before the next is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Keyboard : MonoBehaviour {
    public Transform target, score, multiplier, progress, pause, heart;
    public List<Image> buttonList;
    private char currentLetter;
    private Image currentButton;

    //16:9 -> 16:10 -> 3:2 -> 4:3
    //9:16 -> 10:16 -> 2:3 -> 3:4
    //~1.85, ~1.6, 1.5, ~1.33
    public float ratio4To3, ratio3To2, ratio16To10, ratio16To9, ratio18To9;

    void Start(){
        // Height over width, so a 1080×1920 portrait screen gives about 1.78. It takes the first
        // band whose upper threshold is above that value.
        float ratio = (float)Screen.height / (float)Screen.width;

        // The keyboard's and HUD's horizontal scales drop from band to band as the screen gets
        // taller: the keyboard goes from 1.35 to 0.85. Each band also places the target
        // differently.
        if(ratio >= ratio4To3){
            if(ratio < ratio3To2){
                transform.localScale = new Vector3(1.35f, 1f, 1f);
                score.localScale = new Vector3(1.5f, 1f, 1f);
                multiplier.localScale = new Vector3(1.2f, 1f, 1f);
                progress.localScale = new Vector3(1.4f, 1f, 1f);
                pause.localScale = new Vector3(1f, 1f, 1f);
                heart.localScale = new Vector3(1.2f, 1f, 1f);

                target.localPosition = new Vector3(38f, 35f, -100f);
            } else if(ratio < ratio16To10){
                transform.localScale = new Vector3(1.13f, 1f, 1f);
                score.localScale = new Vector3(1.2f, 1f, 1f);
                multiplier.localScale = new Vector3(1.15f, 1f, 1f);
                progress.localScale = new Vector3(1.2f, 1f, 1f);
                pause.localScale = new Vector3(1f, 1f, 1f);
                heart.localScale = new Vector3(1.1f, 1f, 1f);

                target.localPosition = new Vector3(32f, 35f, -111f);
            } else if(ratio < ratio16To9){
                transform.localScale = new Vector3(1.02f, 1f, 1f);
                score.localScale = new Vector3(1.1f, 1f, 1f);
                multiplier.localScale = new Vector3(1.1f, 1f, 1f);
                progress.localScale = new Vector3(1.15f, 1f, 1f);
                pause.localScale = new Vector3(1f, 1f, 1f);
                heart.localScale = new Vector3(1f, 1f, 1f);

                target.localPosition = new Vector3(36f, 12f, -97f);
            } else if(ratio < ratio18To9){
                transform.localScale = new Vector3(1f, 1f, 1f);
                score.localScale = new Vector3(1f, 1f, 1f);
                multiplier.localScale = new Vector3(1f, 1f, 1f);
                progress.localScale = new Vector3(1f, 1f, 1f);
                pause.localScale = new Vector3(1f, 1f, 1f);
                heart.localScale = new Vector3(1f, 1f, 1f);

                target.localPosition = new Vector3(31f, 12f, -96f);
            }else{
                transform.localScale = new Vector3(0.85f, 1f, 1f);
                score.localScale = new Vector3(0.9f, 0.9f, 1f);
                multiplier.localScale = new Vector3(0.9f, 0.9f, 1f);
                progress.localScale = new Vector3(0.82f, 1f, 1f);
                pause.localScale = new Vector3(0.9f, 0.9f, 1f);
                heart.localScale = new Vector3(0.9f, 0.9f, 1f);

                target.localPosition = new Vector3(23f, 12f, -101f);
            }
        }
        else
        {
            // Below the 4:3 threshold, only the keyboard is widened, by 1.2; the HUD and target
            // keep their scene values.
            transform.localScale = new Vector3(1.2f, 1f, 1f);
        }
    }

    public void SetTopBanner(){

    }

    /// <summary>
    /// A null character clears the highlight. Otherwise the letter is uppercased and mapped to
    /// buttonList by its offset from 'A' (code 65): 'c' becomes 'C' (67), index 2. buttonList
    /// therefore needs the keys A to Z in order.
    /// </summary>
    public void SetNextKey(char ch){
        currentLetter = char.ToUpper(ch);
        
		if(currentLetter == '\0'){
			if(currentButton != null){
				currentButton.enabled = false;
			}
			currentButton = null;
		}else{
			if(currentButton != null){
				currentButton.enabled = false;
			}
            currentButton = buttonList[(currentLetter - 65)];
            if(currentButton != null){
                currentButton.enabled = true;
                // Moving the key's parent to the last sibling draws it above the other keys.
                currentButton.transform.parent.SetAsLastSibling();
            }
        }
    }
}
