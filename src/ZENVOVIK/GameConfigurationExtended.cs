/*
 * Adds static scene, car and pause settings, shared game-wide, beside the inherited configuration.
 */
using UnityEngine;
namespace ZENVOVIK
{
    public class GameConfigurationExtended : MISANOR.OneClickCarCreator.GameConfiguration
    {

        public static int SELECTED_SCENE_INDEX = 0;
        public static int SELECTED_CAR_INDEX;


        public static bool PAUSE_MODE = false;
    }
}
