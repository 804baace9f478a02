/*
 * Removes itself unless a ConfigSwitcher flag is set; if it survives, quitting opens a fixed web
 * page, or logs it in the editor.
 */
using System;
using UnityEngine;

public class SurveyWatchDog : MonoBehaviour
{
	private void Awake()
	{
		if (!ConfigSwitcher.IsPellaRaReviewBuild)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void OnApplicationQuit()
	{
		if (!Application.isEditor)
		{
			Application.OpenURL(SurveyWatchDog.URL);
		}
		else
		{
			Debug.Log("URL Open: " + SurveyWatchDog.URL);
		}
	}

	private static readonly string URL = "http://survey.publisher.example/s3/";
}
