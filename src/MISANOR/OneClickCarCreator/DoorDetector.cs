/*
 * Hides the trigger's own renderer and, while a collider named MainCharacter stays inside, sets
 * the parent car controller's nearby counter to 1.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator {
    public class DoorDetector : MonoBehaviour {
        private CarController carController;
        
        void Start() {
            GetComponent<Renderer>().enabled = false;
            
            carController = BasicFunctions.GetParentCarController(transform);
        }
        
        void OnTriggerStay(Collider col) {
            if (col.name == "MainCharacter") {
                // Skips the update when Start left no car controller.
                if (carController) {
                    carController.mainCharacterNearCounter = 1;
                }
            }
        }
    }
}
