/*
 * Runs one-time startup when this object wakes. Awake starts the service bindings, sets the time
 * scale, restricts keyboard rotation to landscape, loads save data, starts the managers, spawns
 * the purchase prefabs and loads an additive scene. Reading the version is put off by one frame in
 * a coroutine, and localization waits until Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.IO;

public class AppInit : MonoBehaviour
{
	public static string VersionTag { get; private set; }

	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]  // public interface, don't mark static.  Use to provide a foothold to fire initialization routines
	public void Awake()
	{
		// To unblock initialization dependencies
		LORVOZARatingBinding.UDIDPosting() ;
		LORVOZARatingBinding.Init() ;
		FlurryLibBinding.Init() ;
		LORVOZAMoreGamesBinding.Init() ;
		
		Time.timeScale = ConfigSwitcher.TimeScale ;
		TouchScreenKeyboard.autorotateToPortrait = false ;
		TouchScreenKeyboard.autorotateToPortraitUpsideDown = false ;
		TouchScreenKeyboard.autorotateToLandscapeLeft = true ;
		TouchScreenKeyboard.autorotateToLandscapeRight = true ;
		AutoRotateUtils.ConfigureLandscapeAutorotate();
		
		// Initialize Facebook
		FacebookWrapper.Init("YOUR_FACEBOOK_APP_ID");

		SaveGames.Init() ;
		SharedPreferences gameSettings = new SharedPreferences("_GameSettings");
		// A purchase flag of 1 in the game settings is copied into the first DLC slot of the
		// global save, which is then saved.
		if(gameSettings.Get<int>("_Purchased") == 1)
		{
			SaveGameGlobals.Instance.DLCPurchased[0] = 1;
			SaveGameGlobals.Instance.Save() ;
		}
		
		AudioManager.Init() ;
		RayCasterManager.Init() ;
		ProgressManager.Init() ;
		SpriteSet.Init() ;
		
		AssetLoader.Instantiate<GameObject>("IABAndroidManager") ;
		AssetLoader.Instantiate<GameObject>("PurchaseWatcher") ;
		
		// iPhone sprite cache
		Application.LoadLevelAdditive("AppInitAdditiveiOS") ;
		DebugGUI.Create() ;
		
		StartCoroutine(SetVersionNumber()) ;

		// Subscribe to cliet config event, will apply coupons as soon as we get it
		MetricsManagerScript.ClientConfigReceivedEvent += Coupons.OnClientConfigReceived;
	}
	
	private IEnumerator SetVersionNumber()
	{
		// Yields one frame, so the version config is read on the next frame rather than inside
		// Awake.
		yield return null ;
		
		int revisionID = 0 ;
		int major = 0 ;
		int minor = 0 ;
		List<Node> configNodes = ConfigManager.getConfig(Resources.Load("Platform/Common/Configs/Version") as TextAsset);
		// Only these three keys are read, and any other node is ignored. A missing key leaves its
		// value at 0, so MAJOR 2 and MINOR 5 give the tag "2.5". int.Parse throws if the value is
		// not a number.
		foreach(Node node in configNodes)
		{
			switch(node.name)
			{
			case "ASSET_SERVER_REVISION":
				revisionID = int.Parse((node as ValueNode).value) ;
				break ;
			case "MAJOR":
				major = int.Parse((node as ValueNode).value) ;
				break ;
			case "MINOR":
				minor = int.Parse((node as ValueNode).value) ;
				break ;
			}
		}
		
		VersionTag = major + "." + minor ;
		MetricsManagerScript.Version = revisionID ;
	}
	
	private void Start()
	{
		LocalizationManager.Init() ;
	}
}
