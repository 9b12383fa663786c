using UnityEngine;

namespace ZENVOVIK {
    public class CarManagerExtended : MonoBehaviour {
        public static CarManagerExtended CAR_MANAGER_EXTENDED = null;
        
        /// <summary>
        /// Seconds left; counts down to 0.
        /// </summary>
        public float raceTimer = 0f;
        public int actualKilledPeople = 0;
        public int actualKilledAnimals = 0;
        
        void Start() {
            CAR_MANAGER_EXTENDED = this;
            
            // A scored kill reads the config.
            ConfigSaver.LoadIfNotExists();
        }
        
        void Update() {
            raceTimer -= Time.deltaTime;
            if (raceTimer < 0f) raceTimer = 0f;
        }
    }
}
