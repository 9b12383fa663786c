using UnityEngine;

namespace MISANOR.OneClickCarCreator {
    public static class BasicFunctions {
        /// <summary>
        /// The CarController on t or on its nearest ancestor; null when there is none.
        /// </summary>
        public static CarController GetParentCarController(Transform t) {
            for (; t; t = t.parent) {
                CarController carController = t.GetComponent<CarController>();
                if (carController) return carController;
            }
            return null;
        }
    }
}
