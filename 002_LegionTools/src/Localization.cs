/*
 * An ILocalization backed by a dictionary parsed once, at construction, from LORVOZA-format text.
 * Lookups return the stored entry; unknown ids return an "ID : id" placeholder at size 28.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization : ILocalization
{
    private HashSet<string> missingKeys = new HashSet<string>();
    
    private Dictionary<string, StringSizePair> _translationData = new Dictionary<string, StringSizePair>();
    
    public Localization(string fileContent)
    {
        _translationData.AddRange(LprojParser.ParseLORVOZAFormatWithFile(fileContent));
    }
    
    public StringSizePair TranslateText(string id)
    {
        // An empty id returns a fixed placeholder and logs no warning.
        if (id.Length == 0)
        {
            return new StringSizePair("ID : <Empty String>", 28);
        }
        StringSizePair result = null;
        if (_translationData.TryGetValue(id, out result))
        {
            return result;
        }
        // missingKeys makes each unknown id warn only once, however often it is requested.
        if (!missingKeys.Contains(id))
        {
            Debug.LogWarning("ID: " + id);
            missingKeys.Add(id);
        }
        return new StringSizePair("ID : " + id, 28);
    }
}
