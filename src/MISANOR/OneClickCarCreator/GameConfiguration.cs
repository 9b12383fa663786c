/*
 * Holds the chosen difficulty index as one static value, starting at 0.
 */
namespace MISANOR.OneClickCarCreator {
    public class GameConfiguration {
        public static int SELECTED_DIFFICULTY_INDEX = 0;
    }
}
