using UnityEngine;

/// <summary>
/// The device's network.
/// </summary>
public static class NetworkUtils
{
	public static bool isNetworkAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
