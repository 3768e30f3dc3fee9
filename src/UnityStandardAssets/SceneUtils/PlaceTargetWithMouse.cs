using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.SceneUtils {
    public class PlaceTargetWithMouse : MonoBehaviour {
        public GameObject setTargetOn; // These targets will have the SetTarget(transform) method called on them
        public float surfaceOffset = 1.5f; // Where to place the target when clicking on a floor or wall

        private void Update() {
            if (Input.GetMouseButtonDown(0)) { // Left click
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); // Gets a ray from the screen to space
                RaycastHit hit; // Used to check what the ray has hit

                // A click that hits no collider leaves the target where it is.
                if (Physics.Raycast(ray, out hit)) { // Gets references to what the ray hits and puts them into "hit"
                    // Offsetting along the surface normal keeps the target out of the surface,
                    // e.g. 1.5 units above a floor.
                    transform.position = (hit.point + hit.normal * surfaceOffset); // Set the position of the target

                    if (setTargetOn != null) {
                        // With the default options Unity logs an error if no component on
                        // setTargetOn has SetTarget.
                        setTargetOn.SendMessage("SetTarget", transform); // Set the target to a new target
                    }
                }
            }
        } // Update
    } // class
} // namespace
