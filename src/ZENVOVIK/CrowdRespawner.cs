/*
 * Spawns pedestrians at Awake from randomly chosen crowd prefabs and parents them under one shared
 * container. It then destroys its own object, so each respawner acts once. The container is
 * created by the first respawner and kept in a static field for the rest.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK {
    public class CrowdRespawner : MonoBehaviour {
        public List<NewCityCrowd> possibleCrowdList = new List<NewCityCrowd>();
        private int numberOfPedestrians = 1;
        static GameObject CROWD_CONTAINER = null;
        void Awake () {
            if (!CROWD_CONTAINER) CROWD_CONTAINER = BasicFunctions.CreateContainerIfNotExists("_CROWD_CONTAINER");
            
            if (possibleCrowdList.Count > 0) {
                for (int i = 0; i < numberOfPedestrians; i++) {
                    
                    // Integer Random.Range excludes its upper bound, so this picks an index from 0
                    // to Count − 1.
                    int rand = Random.Range(0, possibleCrowdList.Count);
                    if (rand >= possibleCrowdList.Count) rand = 0;
                    NewCityCrowd newCrowd = Instantiate(possibleCrowdList[rand]);
                    NavMeshAgent newCrowdNavMeshAgent = newCrowd.GetComponent<NavMeshAgent>();
                
                    // The agent stays disabled while the position and base position are set.
                    newCrowdNavMeshAgent.enabled = false;
                    newCrowdNavMeshAgent.updatePosition = false;
                    // Each pedestrian is placed 2 units further along −x: i = 0 at the spawner, i
                    // = 1 two units left. With numberOfPedestrians at 1, only i = 0 runs.
                    Vector3 newPosition = transform.position + (2 * i) * Vector3.left;
                    newCrowd.transform.position = newPosition;
                    newCrowd.basePosition = newPosition;
                    newCrowdNavMeshAgent.updatePosition = true;
                            
                    newCrowd.transform.parent = CROWD_CONTAINER.transform;
                }
            }
            else {
                Debug.Log("NOTE: You need to define city crowd in CrowdRespawner");
            }
            
            Destroy(gameObject);
        }
    }
}
