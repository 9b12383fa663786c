/*
 * Keeps the screen awake, initializes Appodeal, then shows ads on a timer.
 */
using UnityEngine;

public class Ads : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		var appKey = "YOUR_APPODEAL_APP_KEY"; 
		AppodealAds.Unity.Api.Appodeal.initialize(appKey,3);  
		// Calls show by name now and every 300 seconds, so renaming show breaks this.
		InvokeRepeating("show" , 0f, 300f);   
	}
	
	void show()
	{
		AppodealAds.Unity.Api.Appodeal.show(127);
	} 
}
