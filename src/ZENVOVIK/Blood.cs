/*
 * Blood makes its object visible by setting it active when Show is called.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class Blood : MonoBehaviour {
        public void Show() {
            gameObject.SetActive(true);
        }
    }
}
