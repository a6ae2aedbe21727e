// Stand-in for the Google Analytics V3 plug-in: analytics is not sent anywhere; screens are only written to the log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public bool dryRun;

	public string bundleVersion;

	public void DispatchHits()
	{
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics screen: " + title);
	}
}
