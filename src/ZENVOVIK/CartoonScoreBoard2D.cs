using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK {
    public class CartoonScoreBoard2D : MonoBehaviour {
        /// <summary>
        /// Shown by the UI Text of this object.
        /// </summary>
        public void SetText(string text) {
            GetComponent<Text>().text = text;
        }
    }
}
