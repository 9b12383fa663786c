using System.Collections.Generic;
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace ZENVOVIK {
    public class CharacterManager : MonoBehaviour {
        public static CharacterManager CHARACTER_MANAGER = null;
        
        public int starLevel = 0;
        public int actualKills = 0;
        
        public List<CarController> carList = new List<CarController>();
        
        private CarController actualDrivedCar = null;
        
        void Start() {
            CHARACTER_MANAGER = this;
        }
        
        /// <summary>
        /// -1 while the player is on foot.
        /// </summary>
        public int GetActualDrivedCarIndex() {
            return actualDrivedCar ? actualDrivedCar.index : -1;
        }
        
        public Transform GetActualMainCharacterTransform() {
            return actualDrivedCar ? actualDrivedCar.transform : MainCharacter.MAIN_CHARACTER.transform;
        }
        
        /// <summary>
        /// One star per 5 kills, at most 3; each new star calls its police.
        /// </summary>
        public void NewKill() {
            actualKills++;
            int newStarLevel = System.Math.Min(actualKills / 5, 3);
            if (newStarLevel > starLevel) {
                starLevel = newStarLevel;
                CrowdGenerator.CROWD_GENERATOR.EnablePolicesByStarLevel(starLevel);
            }
        }
        
        /// <summary>
        /// The player gets into a car whose door detector saw them while "EnterCar" is held; the
        /// counters are set back to 0 for the next frame.
        /// </summary>
        void Update() {
            for (int i = 0; i < carList.Count; i++) {
                if (carList[i].mainCharacterNearCounter > 0 && CrossPlatformInputManager.GetButton("EnterCar")) {
                    actualDrivedCar = carList[i];
                }
                carList[i].mainCharacterNearCounter = 0;
            }
        }
    }
}
