using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps coupon names from the server to actions. Unknown names only log, and only in debug builds.
/// </summary>
public class Coupons
{
	// Singleton pattern
	private static Coupons _instance;

	// Dictianary with coupon actions that we have in code
	private Dictionary<string, Action<int>> mCouponActions = new Dictionary<string, Action<int>>();

	private Coupons()
	{
		// Set custom actions
		mCouponActions[@"CAVEMAN_FULLGAME"] = ApplyCouponFullgame;
	}
	
	private static Coupons Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Coupons();
			}
			return _instance;
		}
	}	

	public static void ApplyCoupon(string config, int val)
	{
		Instance.ApplyCouponImpl(config, val);
	}

	// Read coupons from the API and apply them
	public static void RefreshCoupons()
	{
		if (Debug.isDebugBuild)
			Debug.Log(@"Refreshing coupons");

		// Every coupon is applied again on each refresh, so each action must be safe to repeat.
		Dictionary<string, int> couponDict = MetricsManagerScript.GetCoupons();		
		foreach (var coupon in couponDict)
		{
			ApplyCoupon(coupon.Key, coupon.Value);
		}
	}
	
	// Event when we have a client config from the server
	// Just refresh coupons
	public static void OnClientConfigReceived(bool cached)
	{
		Debug.Log("Got client config from " + (cached ? "cache" : "server"));
		RefreshCoupons();
	}

	private void ApplyCouponImpl(string config, int val)
	{
		// Call custom action for this coupon or do a default processing
		if (mCouponActions.ContainsKey(config))
		{
			mCouponActions[config](val);
		}
		else
		{
			ApplyCouponDefault(config, val);
		}
	}

	// By default, just print that we don't use this coupon
	private void ApplyCouponDefault(string config, int val)
	{
		// Default processing
		if (Debug.isDebugBuild)
			Debug.LogWarning("Don't know what to do with " + config + " = " + val);
	}

	// Coupon action for CAVEMAN_FULLGAME
	private void ApplyCouponFullgame(int val)
	{
		if (Debug.isDebugBuild)
			Debug.Log("Coupon 'CAVEMAN_FULLGAME' applied, val " + val);

		// The value is ignored. This coupon unlocks the first DLC slot, just as the _Purchased
		// flag does in AppInit.
		SaveGameGlobals.Instance.DLCPurchased[0] = 1;
		SaveGameGlobals.Instance.Save();
	}

	// Example, coupon action for CAVEMAN_OTHER
	private void ApplyCouponOther(int val)
	{
		if (Debug.isDebugBuild)
			Debug.Log("Coupon 'other' applied, val " + val);
	}
}
