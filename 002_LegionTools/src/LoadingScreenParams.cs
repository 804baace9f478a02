using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Survives scene loads and carries the next level name, the chosen tip or fact text and the
/// objects the loading screen waits on.
/// </summary>
public class LoadingScreenParams : MonoBehaviour
{
    public string NextLevel;
    public string LoadingText = string.Empty;
    public IList<LoadingScreenWaitableObject> WaitableObjectsList = new List<LoadingScreenWaitableObject>();
    public bool isLevelLoader = true;
    public bool loadDefaultTexture = true;
    
    private CinematicParamsObject CineParam;
    
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        int levelToLoad = 0;
        // When a cinematic is being loaded, level 0 is passed and no tip or fact is shown;
        // otherwise the level comes from the shared load parameters.
        GameObject paramObject = GameObject.Find("CinematicParamObject");
        if (paramObject != null)
        {
            CineParam = paramObject.GetComponent<CinematicParamsObject>();
        }
        else
        {
            levelToLoad = LoadLevelHelper.ParamObject.mLevelToLoad;
        }
        LoadTipsInfos(levelToLoad);
    }
    
    /// <summary>
    /// Each line of the config reads "Kind|MinLevel|MaxLevel|Text", with an inclusive level range.
    /// A line with any other field count is logged and skipped, and a bad number throws.
    /// </summary>
    private void LoadTipsInfos(int currentLevel)
    {
        List<string> listTips = new List<string>();
        List<string> listFacts = new List<string>();
        TextAsset textAsset = AssetLoader.Load<TextAsset>("Configs/LoadingInfos");
        StringReader fileReader = new StringReader(textAsset.text);
        string text;
        while ((text = fileReader.ReadLine()) != null)
        {
            text = text.Trim();
            if (string.IsNullOrEmpty(text))
            {
                continue;
            }
            string[] array = text.Split(new char[]
            {
                '|'
            });
            if (array.Length == 4)
            {
                if (currentLevel >= int.Parse(array[1]) && currentLevel <= int.Parse(array[2]))
                {
                    string text2 = array[0];
                    if (text2 != null)
                    {
                        // Kinds other than "Tip" or "Fact" are silently ignored.
                        if (!(text2 == "Tip"))
                        {
                            if (text2 == "Fact")
                            {
                                listFacts.Add(array[3]);
                            }
                        }
                        else
                        {
                            listTips.Add(array[3]);
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("Unknown loading info : " + text);
            }
        }
        // The result is "TIP|text" or "FACT|text", or empty for cinematics or when nothing matches
        // the level.
        LoadingText = string.Empty;
        bool flag = CineParam != null;
        if (flag)
        {
            LoadingText = string.Empty;
        }
        else
        {
            bool flag2 = false;
            if (listFacts.Count == 0 && listTips.Count == 0)
            {
                Debug.LogError("No tips or facts were in range for level: " + currentLevel);
                LoadingText = string.Empty;
                return;
            }
            if (listFacts.Count > 0 && listTips.Count > 0)
            {
                // Range(1, 101) yields 1 to 100, so a tip is chosen 70 times in 100 when both
                // lists have entries.
                flag2 = (UnityEngine.Random.Range(1, 101) > 30);
            }
            else if (listFacts.Count == 0)
            {
                flag2 = true;
            }
            else
            {
                flag2 = false;
            }
            if (flag2)
            {
                LoadingText = "TIP|" + listTips[UnityEngine.Random.Range(0, listTips.Count)];
            }
            else
            {
                LoadingText = "FACT|" + listFacts[UnityEngine.Random.Range(0, listFacts.Count)];
            }
        }
    }
}
