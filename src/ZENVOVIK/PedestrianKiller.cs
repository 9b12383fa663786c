/*
 * Marks an object as lethal to pedestrians. Awake adds a trigger BoxCollider and a kinematic
 * Rigidbody when they are missing, so that contacts raise the trigger events NewCityCrowd reacts
 * to.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class PedestrianKiller : MonoBehaviour
	{
		public bool needsToLookCharacterState = true;
		public bool killerEnabled = true;

		

		private void Awake()
		{
			if (!GetComponent<Collider>())
			{
				BoxCollider c = gameObject.AddComponent<BoxCollider>();
				c.isTrigger = true;
			}

            if (!GetComponent<Rigidbody>())
            {
                Rigidbody r = gameObject.AddComponent<Rigidbody>();
                r.isKinematic = true;
            }

        }

   
	}

}
