// Stand-in for the AppsFlyer analytics plug-in: nothing is sent; events are written to the log.
using UnityEngine;

public static class AppsFlyer
{
	public static void setCurrencyCode(string currencyCode)
	{
	}

	public static void setCustomerUserID(string customerUserID)
	{
	}

	public static void trackEvent(string eventName, string eventValue)
	{
		Debug.Log("Analytics event: " + eventName + " " + eventValue);
	}
}
