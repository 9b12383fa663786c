namespace ZENVOVIK {
    [System.Serializable]
    public class ConfigParameters {
        public int actualTotalCash = 0;
        
        /// <summary>
        /// 1 unlocked, 0 locked; a new game has the two free weapons unlocked.
        /// </summary>
        public int[] listOfUnlockedWeapons = { 1, 1, 0, 0 };
    }
}
