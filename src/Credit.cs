/*
 * Scrolls a credits panel upward at 50 units per second by adding to its anchored position every
 * frame while isPlayerInteract is false. The scroll is multiplied by Time.deltaTime, so its speed
 * does not depend on frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credit : MonoBehaviour
{
    public RectTransform ScrollRectContent;

    private bool isPlayerInteract = false;
    private Vector2 initialScrollRectContentPosition;
    private float scrollSpeed = 50f;
    private Vector2 scrollVector2 = new Vector2(0, 1);

    void Awake()
    {
        // Stored but not used.
        initialScrollRectContentPosition = ScrollRectContent.anchoredPosition;
    }

    void Update()
    {
        if (!isPlayerInteract)
        {
            ScrollRectContent.anchoredPosition += scrollVector2 * scrollSpeed * Time.deltaTime;
        }
    }
}
