using UnityEngine;

public class Follow : MonoBehaviour
{
    public Transform target;
    Vector3 oriPos;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the target at 30 units per second, so a faster target is caught only when it
        // slows.
        transform.position = Vector3.MoveTowards(transform.position, target.position, 30 * Time.deltaTime);
    }

    private void OnDisable()
    {
        // Returns to the parent's origin when disabled, ready for the next enable.
        transform.localPosition = new Vector3(0, 0, 0);
    }
}
