using UnityEngine;

namespace MISANOR.OneClickCarCreator {
    public class CarController : MonoBehaviour {
        public int index = 0;
        
        /// <summary>
        /// Raised by the door detectors while the player stands at a door; CharacterManager reads
        /// it and sets it back to 0 every frame.
        /// </summary>
        public int mainCharacterNearCounter = 0;
        
        public float CurrentSpeed {
            get { return GetComponent<Rigidbody>().velocity.magnitude; }
        }
        
        /// <summary>
        /// Walkers that enter the car's trigger are warned so they can flee.
        /// </summary>
        void OnTriggerEnter(Collider col) {
            ZENVOVIK.NewCityCrowd crowd = col.GetComponent<ZENVOVIK.NewCityCrowd>();
            if (crowd) {
                crowd.ThereIsACarNear(this);
            }
        }
    }
}
