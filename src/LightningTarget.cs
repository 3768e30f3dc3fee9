using UnityEngine;

/// <summary>
/// Component with no behaviour of its own; Start does nothing.
/// </summary>
public class LightningTarget : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
}
