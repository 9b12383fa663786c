/*
 * Snapshots a Transform's position, rotation and scale into a plain object and writes them back,
 * in either local or world space. Each snapshot also keeps the Transform it came from, so a caller
 * can restore it with `snapshot.transform.LoadWorld(snapshot)` without tracking the pairing
 * separately.
 */
using UnityEngine;

public class StoreTransform
{
    public Transform transform;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localScale;
}

public static class TransformSerializationExtension
{
    public static StoreTransform SaveLocal(this Transform aTransform)
    {
        return new StoreTransform()
        {
            transform = aTransform,
            position = aTransform.localPosition,
            rotation = aTransform.localRotation,
            localScale = aTransform.localScale
        };
    }
    public static StoreTransform SaveWorld(this Transform aTransform)
    {
        return new StoreTransform()
        {
            transform = aTransform,
            position = aTransform.position,
            rotation = aTransform.rotation,
            localScale = aTransform.localScale
        };
    }
    public static void LoadLocal(this Transform aTransform, StoreTransform aData)
    {
        aTransform.localPosition = aData.position;
        aTransform.localRotation = aData.rotation;
        aTransform.localScale = aData.localScale;
    }
    /// <summary>
    /// Position and rotation are set in world space, but scale is only ever stored and written as
    /// localScale, so the restored size matches only while the parent's scale is unchanged.
    /// </summary>
    public static void LoadWorld(this Transform aTransform, StoreTransform aData)
    {
        aTransform.position = aData.position;
        aTransform.rotation = aData.rotation;
        aTransform.localScale = aData.localScale;
    }
}
