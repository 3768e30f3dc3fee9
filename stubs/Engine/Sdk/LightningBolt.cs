// Stand-in for DigitalRuby's LightningBoltScript asset: a component holding the bolt's two ends; nothing is drawn.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public GameObject StartObject;
        public GameObject EndObject;
    }
}
