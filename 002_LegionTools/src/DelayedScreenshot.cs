/*
 * Counts frames and acts once, on frame 40. If the argument after the program path is "screenshot"
 * in any letter case, it saves a PNG named after the level into a Screenshot folder in the working
 * directory, then reloads AppInit.
 */
using UnityEngine;
using System;

public class DelayedScreenshot : MonoBehaviour
{
	int mFrameCount;
	// Use this for initialization
	void Start ()
	{
		mFrameCount = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mFrameCount == 40)
		{
			string[] args = CommandLineArguments.GetCommandLineArgs();
			
			if(args.Length > 1)
			{
				if (args[1].ToLower() == "screenshot")
				{
					Debug.Log("Screenshot taken : Level-" + LoadLevelHelper.ParamObject.mLevelToLoad);
					Application.CaptureScreenshot (Environment.CurrentDirectory + "/Screenshot/Level-" + LoadLevelHelper.ParamObject.mLevelToLoad + ".png");
					Application.LoadLevel("AppInit");
				}
			}
		}
		
		++mFrameCount;
	}
}
