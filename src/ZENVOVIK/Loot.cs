/*
 * Marker component with no members; only its type is used.
 */
using UnityEngine;

namespace ZENVOVIK {
	public class Loot : MonoBehaviour {
	}
}
