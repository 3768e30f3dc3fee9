// Stand-in for the particleAttractorLinear asset script: a component holding the target its particles would fly to; nothing moves.
using UnityEngine;

public class particleAttractorLinear : MonoBehaviour
{
    public Transform target;
}
