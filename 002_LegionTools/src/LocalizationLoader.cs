/*
 * Loads localization text asynchronously. CreateLoader makes a GameObject carrying this component
 * and starts Init as a coroutine on it. Init fetches the Common, IOS and PC locale files for the
 * language one after another and concatenates them in that order. It passes the result to
 * LocalizationManager.InitLocalization and then destroys its own GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

public class LocalizationLoader : MonoBehaviour
{
	private void Awake()
	{
		// Keeps the loader alive across scene loads so the coroutine can finish.
		DontDestroyOnLoad(base.gameObject);
	}

	public IEnumerator Init(string language)
	{
		string localeText = string.Empty;
		string[] filePaths = new string[]
		{
			"Locale/" + LanguageBinding.LanguageToCode[language] + "/Localizable-Common." + LanguageBinding.LanguageToCode[language] + ".txt",
			"Locale/" + LanguageBinding.LanguageToCode[language] + "/Localizable-IOS." + LanguageBinding.LanguageToCode[language] + ".txt",
			"Locale/" + LanguageBinding.LanguageToCode[language] + "/Localizable-PC." + LanguageBinding.LanguageToCode[language] + ".txt"
		};
		foreach (string filePath in filePaths)
		{
			WWW loadingFile = ExternalData.LoadAsyncWWW(filePath);
			yield return loadingFile;
			// Files are appended in order, so a key repeated in a later file is logged as a
			// duplicate by the parser, and the earlier text is kept.
			localeText += loadingFile.text;
		}
		LocalizationManager.InitLocalization(localeText);
		// The locale is only usable after this point. Before it, LocalizationManager has no
		// current locale.
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	public static void CreateLoader(string language)
	{
		GameObject loaderObject = new GameObject(typeof(LocalizationLoader).ToString());
		loaderObject.AddComponent<LocalizationLoader>();
		LocalizationLoader loader = loaderObject.GetComponent<LocalizationLoader>();
		loader.StartCoroutine(loader.Init(language));
	}
}
