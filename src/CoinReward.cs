/*
 * Holds only an empty Start and adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinReward : MonoBehaviour
{
    void Start()
    {
    }
}
