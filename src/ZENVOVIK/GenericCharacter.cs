/*
 * Enables a character only within 40 units of the given transform. It calls Resurrect with
 * Vector3.zero when the character goes from active to inactive. Subclasses override Resurrect; the
 * base version does nothing.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class GenericCharacter : MonoBehaviour {
        protected float pedestriansDistance = 40;
        
        public void CheckActivation(Transform mainCharTransform) {
            bool wasPreviouslyActive = gameObject.activeSelf;
            gameObject.SetActive(Vector3.Distance(transform.position, mainCharTransform.position) < pedestriansDistance);
            // The call only happens on the change from active to inactive, not while the character
            // stays inactive.
            if (!gameObject.activeSelf && wasPreviouslyActive != gameObject.activeSelf) {
                Resurrect(false, Vector3.zero);
            }
        }
        
        public virtual void Resurrect(bool forcePosition, Vector3 forcedPosition) {}
    }
}
