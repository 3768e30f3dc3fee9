/*
 * When the player enters this trigger, the tagged FloorManager deletes a floor and the sensor's
 * parent object is destroyed with it.
 */
using UnityEngine;

public class Sensor : MonoBehaviour
{
    private FloorManager floorManager;

    void Start()
    {
        floorManager = GameObject.FindGameObjectWithTag("FloorManager").GetComponent<FloorManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            floorManager.DeleteFloor();
            Destroy(transform.parent.gameObject);
        }
    }
}
