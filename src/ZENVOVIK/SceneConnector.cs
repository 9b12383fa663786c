using UnityEngine;

namespace ZENVOVIK {
    /// <summary>
    /// Carries between scenes the level the player comes from.
    /// </summary>
    public class SceneConnector : MonoBehaviour {
        public static SceneConnector SCENE_CONNECTOR = null;
        
        public int previousLevel = 0;
        
        void Awake() {
            SCENE_CONNECTOR = this;
        }
    }
}
