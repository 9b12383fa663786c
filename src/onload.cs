/*
 * Initializes Appodeal and shows an ad once, when this component starts, with no repeat.
 */
using UnityEngine;

public class onload : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var appKey = "YOUR_APPODEAL_APP_KEY"; 
        AppodealAds.Unity.Api.Appodeal.initialize(appKey, 3);
        AppodealAds.Unity.Api.Appodeal.show(127);
    }

    
}
