/*
 * Pools nine blood and nine loot objects, enables police in sets by star level, and spreads
 * distance checks for AI characters over several frames. Start stores the instance in the static
 * field and fills both pools. Update does nothing until the character manager exists. On its first
 * run it checks every AI character and hides all police; after that it checks one slice of 20
 * characters every 0.1 seconds. Update also clears the star level and kills once no police are
 * active and alive at level 3. OnDestroy empties the shared static AI list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK {
    
    public class CrowdGenerator : MonoBehaviour {
    
        /// <summary>
        /// Set in Start; null until then.
        /// </summary>
        public static CrowdGenerator CROWD_GENERATOR = null;
    
        /// <summary>
        /// Static and shared, so OnDestroy clears it so that entries from a destroyed scene do not
        /// carry into the next generator.
        /// </summary>
        public static List<GenericCharacter> AICharacterList = new List<GenericCharacter>();
    
        public GameObject BloodPrefab;
        public GameObject LootPrefab;
    
        /// <summary>
        /// Slice size and index for the staggered checks: with 45 characters, slices cover 0–19,
        /// 20–39 and 40–59, and only 40–44 of the last slice exist.
        /// </summary>
        private int jumpBetweenPedestrianChecks = 20;
        private int actualPedestrianCheck = 0;
        
        /// <summary>
        /// Seconds left before the next slice. Starting at 0 lets the first slice run on the frame
        /// after the full first pass.
        /// </summary>
        private float timeBetweenPedestrianChecks = 0;
    
        /// <summary>
        /// Marks the first Update that reaches the check code. That run checks every character at
        /// once instead of one slice.
        /// </summary>
        private bool firstTime = true;
    
        private List<GameObject> bloodList = new List<GameObject>();
        private int bloodIndex = 0;
        
        private List<GameObject> lootList = new List<GameObject>();
        private int lootIndex = 0;
    
        public List<MainCharacter> policeList = new List<MainCharacter>();
    
        void Start() {
            CROWD_GENERATOR = this;
            
            // Pooled marks start inactive, half a unit below the generator. They wait there until
            // ShowNewBlood moves them.
            GameObject bloodContainer = BasicFunctions.CreateContainerIfNotExists("_MEAT_AND_BLOOD");
            
            // The pool size of 9 is the ring length that ShowNewBlood wraps around.
            for (int i = 0; i < 9; i++) {
                GameObject blood = Instantiate(BloodPrefab);
                blood.transform.position = transform.position - 0.5f * Vector3.up;
                blood.transform.parent = bloodContainer.transform;
                blood.SetActive(false);
                bloodList.Add(blood);
            }
            
            GameObject lootContainer = BasicFunctions.CreateContainerIfNotExists("_LOOT");
            
            for (int i = 0; i < 9; i++) {
                GameObject loot = Instantiate(LootPrefab);
                loot.transform.position = transform.position - 0.5f * Vector3.up;
                loot.transform.parent = lootContainer.transform;
                loot.SetActive(false);
                lootList.Add(loot);
            }
        }
        
        public void DisableAllPolice() {
            for (int i = 0; i < policeList.Count; i++) {
                policeList[i].gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Each level enables only its own indices: 1 → 0, 2 → 1 and 2, 3 → 3 to 7. No police are
        /// disabled here, and any other level enables none. Level 3 needs at least eight entries in
        /// policeList.
        /// </summary>
        public void EnablePolicesByStarLevel(int starLevel) {
            switch (starLevel) {
                case 1:
                    EnablePolice(0);
                break;
                case 2:
                    EnablePolice(1);
                    EnablePolice(2);
                break;
                case 3:
                    EnablePolice(3);
                    EnablePolice(4);
                    EnablePolice(5);
                    EnablePolice(6);
                    EnablePolice(7);
                break;
            }
        }
        
        /// <summary>
        /// Does nothing without a main character. Otherwise it activates the police object and
        /// calls Resurrect with the generator's position.
        /// </summary>
        private void EnablePolice(int i) {
            if (MainCharacter.MAIN_CHARACTER) {
                policeList[i].gameObject.SetActive(true);
                policeList[i].Resurrect(false, transform.position);
            }
        }
        
        private void OnDestroy() {
            AICharacterList.Clear();
        }
        
        /// <summary>
        /// Blood marks are reused in a ring: the tenth call moves the first mark again, so at most
        /// nine show at once. With throwNewLoot the loot objects are reused the same way.
        /// </summary>
        public void ShowNewBlood(Vector3 position, bool throwNewLoot) {
            bloodList[bloodIndex].transform.position = position;
            bloodList[bloodIndex].GetComponent<Blood>().Show();
    
            bloodIndex++;
            if (bloodIndex >= bloodList.Count) bloodIndex = 0;
            
            if (throwNewLoot) {
                lootList[lootIndex].transform.position = position;
                // Loot is only activated here, never deactivated.
                lootList[lootIndex].SetActive(true);
                
                lootIndex++;
                if (lootIndex >= lootList.Count) lootIndex = 0;
            }
        }
        
        void Update() {
            
            if (CharacterManager.CHARACTER_MANAGER) {
                if (CharacterManager.CHARACTER_MANAGER.starLevel > 0) {
                    int policesAlive = 0;
                    for (int i = 0; i < policeList.Count; i++) {
                        if (policeList[i].gameObject.activeSelf && !policeList[i].GetDied()) {
                            policesAlive++;
                        }
                    }
    
                    // The reset happens only at level 3. At levels 1 and 2, losing all police
                    // leaves the level unchanged.
                    if (policesAlive <= 0 && CharacterManager.CHARACTER_MANAGER.starLevel == 3) {
                        CharacterManager.CHARACTER_MANAGER.starLevel = 0;
                        CharacterManager.CHARACTER_MANAGER.actualKills = 0;
                    }
                }
                    
                Transform mainCharacterTransform = CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform();
                // Hides all police on this first run, so none are active until a star level
                // enables them.
                if (firstTime) {
                    firstTime = false;
                    for (int i = 0; i < AICharacterList.Count; i++) {
                        AICharacterList[i].CheckActivation(mainCharacterTransform);
                    }
                    for (int i = 0; i < policeList.Count; i++) {
                        policeList[i].gameObject.SetActive(false);
                    }
                }
                else {
                    if (timeBetweenPedestrianChecks <= 0) {
                        // Rearms before subtracting this frame's deltaTime below. That gives
                        // roughly one slice per 0.1 seconds, or one per frame when frames are
                        // slower.
                        timeBetweenPedestrianChecks = 0.1f;
    
                        // With 20 per slice, slice 2 covers indices 40–59. The bounds check skips
                        // indices past the end of the list.
                        for (int i = actualPedestrianCheck * jumpBetweenPedestrianChecks; i < (actualPedestrianCheck + 1) * jumpBetweenPedestrianChecks; i++) {
                            if (i < AICharacterList.Count) {
                                AICharacterList[i].CheckActivation(mainCharacterTransform);
                            }
                        }
    
                        actualPedestrianCheck++;
                        // With 45 characters, the counter reaches 3 after slice 2 and 60 > 45
                        // resets it. With exactly 40, slice 2 runs empty before the reset.
                        if (actualPedestrianCheck * jumpBetweenPedestrianChecks > AICharacterList.Count) {
                            actualPedestrianCheck = 0;
                        }
                    }
                    timeBetweenPedestrianChecks -= Time.deltaTime;
                }
            }
        }
    }
}
