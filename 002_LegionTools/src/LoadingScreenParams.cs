/*
 * Holds the parameters of a loading screen and persists across the scene change it accompanies. On
 * Awake it works out the level being loaded, which stays 0 when a CinematicParamObject is present.
 * It then reads the Configs/LoadingInfos lines of the form kind|min|max|text. Tips and facts whose
 * inclusive level range contains that level are collected, and one random pick is stored in
 * LoadingText, prefixed "TIP|" or "FACT|". When a cinematic is loading, LoadingText is left empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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
        // Keeps this object alive through the level load so the loading screen can still read its
        // fields afterwards.
        DontDestroyOnLoad(gameObject);
        int levelToLoad = 0;
        // A CinematicParamObject in the scene means a cinematic is loading: CineParam is set and
        // the level stays 0. Without one, the level comes from LoadLevelHelper's parameter object.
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
    
    private void LoadTipsInfos(int currentLevel)
    {
        List<string> listTips = new List<string>();
        List<string> listFacts = new List<string>();
        TextAsset textAsset = AssetLoader.Load<TextAsset>("Configs/LoadingInfos");
        StringReader fileReader = new StringReader(textAsset.text);
        string line;
        while ((line = fileReader.ReadLine()) != null)
        {
            line = line.Trim();
            if (string.IsNullOrEmpty(line))
            {
                continue;
            }
            string[] fields = line.Split(new char[]
            {
                '|'
            });
            // A line whose field count is not exactly 4 is logged and skipped. Kinds other than
            // "Tip" and "Fact" are ignored without a message. A non-numeric min or max makes
            // int.Parse throw.
            if (fields.Length == 4)
            {
                // Both bounds are inclusive. For example, "Tip|3|5|text" applies to levels 3, 4
                // and 5.
                if (currentLevel >= int.Parse(fields[1]) && currentLevel <= int.Parse(fields[2]))
                {
                    string kind = fields[0];
                    if (kind != null)
                    {
                        if (!(kind == "Tip"))
                        {
                            if (kind == "Fact")
                            {
                                listFacts.Add(fields[3]);
                            }
                        }
                        else
                        {
                            listTips.Add(fields[3]);
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("Unknown loading info : " + line);
            }
        }
        LoadingText = string.Empty;
        // For cinematics the text stays empty even when tips or facts matched.
        if (CineParam != null)
        {
            LoadingText = string.Empty;
        }
        else
        {
            bool pickTip = false;
            if (listFacts.Count == 0 && listTips.Count == 0)
            {
                Debug.LogError("No tips or facts were in range for level: " + currentLevel);
                LoadingText = string.Empty;
                return;
            }
            if (listFacts.Count > 0 && listTips.Count > 0)
            {
                // The integer Range(1, 101) returns 1 to 100, so values 31 to 100 pick a tip. That
                // gives a 70% tip and 30% fact split when both lists are non-empty.
                pickTip = (UnityEngine.Random.Range(1, 101) > 30);
            }
            else if (listFacts.Count == 0)
            {
                pickTip = true;
            }
            else
            {
                pickTip = false;
            }
            if (pickTip)
            {
                // The integer Range excludes its upper bound, so the index always falls within the
                // list.
                LoadingText = "TIP|" + listTips[UnityEngine.Random.Range(0, listTips.Count)];
            }
            else
            {
                LoadingText = "FACT|" + listFacts[UnityEngine.Random.Range(0, listFacts.Count)];
            }
        }
    }
}
