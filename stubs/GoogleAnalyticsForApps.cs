// Stand-in for the GoogleAnalyticsForApps plugin: nothing is sent; the session, screen views and
// events it is given are logged with Debug.Log.
using UnityEngine;

public class GoogleAnalyticsForApps
{
	readonly string profileId;

	public GoogleAnalyticsForApps(string profileId, string appName, string appVersion, MonoBehaviour owner)
	{
		this.profileId = profileId;
		Debug.Log("GoogleAnalyticsForApps: " + profileId + " for " + appName + " " + appVersion);
	}

	public void TrackSession(bool start)
	{
		Debug.Log("GoogleAnalyticsForApps: " + profileId + " session " + (start ? "start" : "end"));
	}

	public void TrackAppview(string screen)
	{
		Debug.Log("GoogleAnalyticsForApps: " + profileId + " screen " + screen);
	}

	public void TrackEvent(string category, string label, string action, int value)
	{
		Debug.Log("GoogleAnalyticsForApps: " + profileId + " event " + category + " " + label + " " + action + " " + value);
	}
}
