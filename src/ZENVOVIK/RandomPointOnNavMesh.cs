/*
 * Tries up to 30 random points inside a sphere of radius range around center. It returns the first
 * point that NavMesh.SamplePosition snaps onto the navmesh within 100 units, or false and
 * Vector3.zero when all 30 fail.
 */
using UnityEngine;
namespace ZENVOVIK
{
	public class RandomPointOnNavMesh : MonoBehaviour
	{
		public static bool RandomPoint(Vector3 center, float range, out Vector3 result)
		{
			for (int i = 0; i < 30; i++)
			{
				Vector3 randomPoint = center + Random.insideUnitSphere * range;
				NavMeshHit hit;
				if (NavMesh.SamplePosition(randomPoint, out hit, 100f, NavMesh.AllAreas))
				{
					result = hit.position;
					return true;
				}
			}
			result = Vector3.zero;
			return false;
		}
	}
}
