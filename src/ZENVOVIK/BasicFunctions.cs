using UnityEngine;

namespace ZENVOVIK {
    public static class BasicFunctions {
        /// <summary>
        /// The active object of that name; a new empty one is made when there is none.
        /// </summary>
        public static GameObject CreateContainerIfNotExists(string name) {
            GameObject container = GameObject.Find(name);
            if (!container) container = new GameObject(name);
            return container;
        }
        
        /// <summary>
        /// Depth-first search of t's descendants; null when none has that name.
        /// </summary>
        public static Transform GetTransformInChildsByName(Transform t, string name) {
            foreach (Transform child in t) {
                if (child.name == name) return child;
                Transform found = GetTransformInChildsByName(child, name);
                if (found) return found;
            }
            return null;
        }
        
        /// <summary>
        /// Ragdoll on: every Rigidbody under t turns non-kinematic and its collider on.
        /// </summary>
        public static void ActivateChildsRigidBody(Transform t) {
            SetChildsRigidBody(t, true);
        }
        
        /// <summary>
        /// Ragdoll off: every Rigidbody under t turns kinematic and its collider off.
        /// </summary>
        public static void DesactivateChildsRigidBody(Transform t) {
            SetChildsRigidBody(t, false);
        }
        
        private static void SetChildsRigidBody(Transform t, bool ragdoll) {
            foreach (Rigidbody r in t.GetComponentsInChildren<Rigidbody>()) {
                r.isKinematic = !ragdoll;
                Collider c = r.GetComponent<Collider>();
                if (c) c.enabled = ragdoll;
            }
        }
    }
}
