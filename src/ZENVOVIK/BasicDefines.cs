using UnityEngine;

namespace ZENVOVIK {
    public static class BasicDefines {
        /// <summary>
        /// A point far out of view, for hiding objects by moving them.
        /// </summary>
        public static readonly Vector3 TOO_FAR_POSITION = new Vector3(100000f, 100000f, 100000f);
    }
}
