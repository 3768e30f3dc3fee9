/*
 * Drives a loading overlay: StartLoading activates the object, enables the raycaster so the
 * overlay catches input, resets the slider and fades images and texts in. StopLoading fades them
 * out and then disables the raycaster. FakeLoad animates the slider towards a target at a given
 * rate per second. Both start and stop wait for the shared fade coroutine to finish before they
 * continue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTransition : MonoBehaviour
{

    public Text[] loadingText;
    public Slider loadingSlider;
    public Image[] loadingImages;

    public GameObject[] tutorial;
    public GraphicRaycaster caster;

    public static LoadingTransition instance;

    public IEnumerator FakeLoad(float initialValue, float targetValue, float loadSpeed)
    {

        loadingSlider.value = initialValue;

        // If initialValue is already at or above the target, the loop never runs and the slider
        // snaps to the target.
        while (loadingSlider.value < targetValue)
        {
            yield return null;

            // MoveTowards steps loadSpeed per second without overshooting; with loadSpeed 0.5,
            // going from 0 to 1 takes two seconds.
            loadingSlider.value = Mathf.MoveTowards(loadingSlider.value, targetValue, Time.deltaTime * loadSpeed);
        }

        loadingSlider.value = targetValue;
    }

    public IEnumerator StartLoading()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        caster.enabled = true;


        int randNum = Random.Range(0, tutorial.Length);

        for (int i = 0; i < tutorial.Length; i++)
        {
        }

        loadingSlider.value = 0;

        yield return FadeLoadingImageTo(0f, 1f);
    }

    public IEnumerator StopLoading()
    {

        yield return FadeLoadingImageTo(1f, 0f);

        caster.enabled = false;
    }

    IEnumerator FadeLoadingImageTo(float fromAlpha, float toAlpha)
    {
        // With no images, the whole fade, texts included, is skipped.
        if (loadingImages != null && loadingImages.Length > 0)
        {
            Color[] imagesColor = new Color[(loadingImages.Length)];
            Color[] toColor = new Color[(loadingImages.Length)];
            int countToComplete = imagesColor.Length;
            int countCompleted = 0;

            for (int i = 0; i < imagesColor.Length; i++)
            {

                imagesColor[i] = loadingImages[i].color;
                toColor[i] = loadingImages[i].color;
                toColor[i].a = fromAlpha;
                // Each graphic first snaps to fromAlpha, keeping its RGB, so the fade starts from
                // a known value.
                loadingImages[i].color = toColor[i];
            }

            Color[] textColor = new Color[(loadingText.Length)];
            Color[] toColor2 = new Color[(loadingText.Length)];
            int countToComplete2 = textColor.Length;
            int countCompleted2 = 0;

            for (int i = 0; i < textColor.Length; i++)
            {

                textColor[i] = loadingText[i].color;
                toColor2[i] = loadingText[i].color;
                toColor2[i].a = fromAlpha;
                loadingText[i].color = toColor2[i];
            }

            // Each graphic is counted once, when its alpha first equals toAlpha. MoveTowards lands
            // exactly on the target, so both counts reach their totals. Alpha moves 1 per second,
            // so a full fade takes about one second.
            while (countCompleted != countToComplete || countCompleted2 != countToComplete2)
            {
                yield return null;

                for (int i = 0; i < countToComplete2; i++)
                {

                    if (toColor2[i].a != toAlpha)
                    {
                        toColor2[i].a = Mathf.MoveTowards(toColor2[i].a, toAlpha, 1f * Time.deltaTime);
                        loadingText[i].color = toColor2[i];

                        if (toColor2[i].a == toAlpha)
                        {
                            countCompleted2++;
                        }
                    }
                }

                for (int i = 0; i < countToComplete; i++)
                {

                    if (toColor[i].a != toAlpha)
                    {
                        toColor[i].a = Mathf.MoveTowards(toColor[i].a, toAlpha, 1f * Time.deltaTime);
                        loadingImages[i].color = toColor[i];

                        if (toColor[i].a == toAlpha)
                        {
                            countCompleted++;
                        }
                    }
                }
            }
        }
    }
}
