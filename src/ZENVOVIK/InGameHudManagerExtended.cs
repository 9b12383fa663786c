/*
 * Shows timed messages on the HUD's RaceInformation board: Start finds the board among the
 * descendants by name, ShowNewRaceInformation activates it with text and a countdown, and Update
 * hides it once the countdown runs out.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class InGameHudManagerExtended : MonoBehaviour {
        public static InGameHudManagerExtended INGAME_HUD_MANAGER_EXTENDED = null;
        
        private CartoonScoreBoard2D raceInformation;
        private float raceInformationCounter = 0f;
        
        void Start() {
            INGAME_HUD_MANAGER_EXTENDED = this;
            
            // A descendant named RaceInformation must exist before Start runs.
            raceInformation = BasicFunctions.GetTransformInChildsByName(transform, "RaceInformation").GetComponent<CartoonScoreBoard2D>();
        }
        
        /// <summary>
        /// Shows the text on "RaceInformation" for that many seconds, then hides it.
        /// </summary>
        public void ShowNewRaceInformation(string text, float seconds) {
            raceInformation.gameObject.SetActive(true);
            raceInformation.SetText(text);
            raceInformationCounter = seconds;
        }
        
        void Update() {
            // The counter keeps falling below zero, so the board is set inactive again every frame
            // after time is up; for example, 2 seconds at 1/30 s frames hides it after about 60
            // frames.
            raceInformationCounter -= Time.deltaTime;
            if (raceInformationCounter <= 0f) raceInformation.gameObject.SetActive(false);
        }
    }
}
