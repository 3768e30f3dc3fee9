/*
 * Jitters the camera around the local position it had when enabled while the shared static
 * shakeDuration is positive, then snaps it back.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public static float shakeDuration = 0f;
    public Transform camTransform;

    private Vector3 originalPos;

    public float shakeAmount = 0.05f;
    public float decreaseFactor = 0.05f;

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            // With decreaseFactor 0.05, setting shakeDuration to 0.5 gives about 10 seconds of
            // shaking.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
