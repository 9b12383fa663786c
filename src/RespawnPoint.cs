using UnityEngine;

/// <summary>
/// Marker component only; its Start and Update do nothing.
/// </summary>
public class RespawnPoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
