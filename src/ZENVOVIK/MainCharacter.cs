using UnityEngine;

namespace ZENVOVIK {
    /// <summary>
    /// The player is the one named "MainCharacter"; the others are police officers.
    /// </summary>
    public class MainCharacter : GenericCharacter {
        public static MainCharacter MAIN_CHARACTER = null;
        
        private bool weAreDied = false;
        
        void Start() {
            if (name == "MainCharacter") MAIN_CHARACTER = this;
        }
        
        public bool GetDied() {
            return weAreDied;
        }
        
        /// <summary>
        /// True while the player holds the "Attack" button.
        /// </summary>
        public bool WeAreOnBodyAttack() {
            return CrossPlatformInputManager.GetButton("Attack");
        }
        
        /// <summary>
        /// Alive again at forcedPosition.
        /// </summary>
        public override void Resurrect(bool forcePosition, Vector3 forcedPosition) {
            weAreDied = false;
            transform.position = forcedPosition;
        }
        
        /// <summary>
        /// A police officer dies from an enabled killer, under the same body-attack rule as the
        /// walkers.
        /// </summary>
        private void OnTriggerEnter(Collider col) {
            PedestrianKiller killer = col.GetComponent<PedestrianKiller>();
            if (this != MAIN_CHARACTER && killer && killer.killerEnabled) {
                if (killer.needsToLookCharacterState && MAIN_CHARACTER && !MAIN_CHARACTER.WeAreOnBodyAttack()) return;
                weAreDied = true;
            }
        }
    }
}
