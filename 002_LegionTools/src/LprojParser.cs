/*
 * Two static parsers turn localization text into key → StringSizePair dictionaries. Both share the
 * same modifier rules: "U" uppercases, "PC" and "IOS" tags keep an entry only on its platform, and
 * "PC:key" or "IOS:key" replaces the entry's text with another key's text once everything is
 * parsed. The first occurrence of a duplicate key wins, and the duplicate is logged. Both return
 * whatever they collected even when an exception is caught and logged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class LprojParser
{
    private enum TranslationValues
    {
        Key,
        FontSize,
        Modifier,
        ReferenceText
    }

    /// <summary>
    /// Only static members exist, so the constructor is private.
    /// </summary>
    private LprojParser()
    {
    }

    /// <summary>
    /// Parses the LORVOZA layout. Entries are separated by a newline followed by ';'. Each entry's
    /// first line is the header key|fontSize|modifiers, and the remaining lines are the text. For
    /// example, ";HELLO|28|U\nHi there\n;BYE|30|\nBye" yields HELLO → ("HI THERE", 28) and BYE →
    /// ("Bye", 30). The second entry's empty modifier field gives one empty modifier, which matches
    /// nothing.
    /// </summary>
    public static Dictionary<string, StringSizePair> ParseLORVOZAFormatWithFile(string fileContent)
    {
        Dictionary<string, StringSizePair> translations = new Dictionary<string, StringSizePair>();
        Dictionary<string, string> substituteKeys = new Dictionary<string, string>();
        translations.Clear();
        try
        {
            // Splitting on "\n;" consumes the ';' of every entry except the first. That is why the
            // header is also trimmed of leading ';'.
            Regex regex = new Regex("\\n;");
            string[] entries = regex.Split(fileContent);
            foreach (string entry in entries)
            {
                // The header and the body are read with two separate readers: the first reads only
                // the header line, and the second skips it to get the text. A header with fewer
                // than three fields, or an empty input (ReadLine gives null), throws here. Because
                // the only catch is outside the loop, parsing then stops. The dictionary is
                // returned with the entries added so far and no substitutions applied.
                string[] header = new StringReader(entry).ReadLine().TrimStart(new char[]
                {
                    ';'
                }).Split(new char[]
                {
                    '|'
                });
                StringReader stringReader = new StringReader(entry);
                stringReader.ReadLine();
                string translatedText = stringReader.ReadToEnd();
                // Newlines become "@@" and carriage returns are dropped, so CRLF and LF files give
                // the same text. Trimming whitespace and '@' removes leading and trailing line
                // breaks. For example, "\r\nHello\r\nWorld\r\n" becomes "Hello@@World".
                translatedText = translatedText.Replace("\n", "@@");
                translatedText = translatedText.Replace("\r", string.Empty);
                translatedText = translatedText.Trim().Trim(new char[]
                {
                    '@'
                });
                // Invariant culture keeps number parsing independent of the device's regional
                // settings.
                int fontSize = int.Parse(header[1], CultureInfo.InvariantCulture);
                string[] modifiers = header[2].Split(new char[]
                {
                    ' '
                });
                string substituteKey = null;
                bool isForOtherPlatform = false;
                bool isForThisPlatform = false;
                // "U" applies on every platform. Platform tags are read relative to the running
                // platform. On PC/Mac, "IOS" marks the entry for the other platform, "PC" marks it
                // for this one, and "PC:key" records a substitute. Other platforms mirror this
                // with "PC" and "IOS" swapped.
                foreach (string modifier in modifiers)
                {
                    if (modifier == "U")
                    {
                        translatedText = translatedText.ToUpper();
                    }
                    if (PlatformConfig.IsPCMac)
                    {
                        if (modifier == "IOS")
                        {
                            isForOtherPlatform = true;
                        }
                        if (modifier == "PC")
                        {
                            isForThisPlatform = true;
                        }
                        if (modifier.StartsWith("PC:"))
                        {
                            substituteKey = modifier.Split(new char[]
                            {
                                ':'
                            }, 2)[1];
                        }
                    }
                    else
                    {
                        if (modifier == "PC")
                        {
                            isForOtherPlatform = true;
                        }
                        if (modifier == "IOS")
                        {
                            isForThisPlatform = true;
                        }
                        if (modifier.StartsWith("IOS:"))
                        {
                            substituteKey = modifier.Split(new char[]
                            {
                                ':'
                            }, 2)[1];
                        }
                    }
                }
                // An entry is dropped only when it is tagged for the other platform and not for
                // this one. Untagged entries, and entries tagged for both platforms, are kept. A
                // dropped entry records no substitute.
                if (isForOtherPlatform && !isForThisPlatform)
                {
                    continue;
                }
                // The entry is still added below with its own text. The substitute overwrites it
                // only if the target key exists after parsing.
                if (substituteKey != null)
                {
                    try
                    {
                        substituteKeys.Add(header[0], substituteKey);
                    }
                    catch
                    {
                        Debug.LogError("Duplicate Key with 'substitute' (" + header[0] + ")");
                    }
                }
                StringSizePair stringSizePair = new StringSizePair(translatedText, fontSize);
                // Dictionary.Add throws on a repeated key. The catch logs whether the texts match,
                // and the first entry stays.
                try
                {
                    translations.Add(header[0], stringSizePair);
                }
                catch
                {
                    if (translations[header[0]].str == stringSizePair.str)
                    {
                        Debug.LogError("Duplicate Key (" + header[0] + ") - SAME TEXT\n" + translations[header[0]].str);
                    }
                    else
                    {
                        Debug.LogError("Duplicate Key (" + header[0] + ") - DIFFERENT TEXT\n1st Text : " + translations[header[0]].str + "\n2nd Text : " + stringSizePair.str);
                    }
                }
            }
            // Substitutions run after every entry is read, so a target may appear later in the
            // file. Values are collected from the unsubstituted dictionary before any write. As a
            // result, substitution is one level deep: if A points to B and B points to C, A gets
            // B's own text. The substituted key ends up sharing the target's StringSizePair
            // object. A missing target leaves the entry's own text in place.
            Dictionary<string, StringSizePair> substitutions = new Dictionary<string, StringSizePair>();
            foreach (KeyValuePair<string, string> substitute in substituteKeys)
            {
                if (translations.ContainsKey(substitute.Value))
                {
                    substitutions[substitute.Key] = translations[substitute.Value];
                }
            }
            foreach (KeyValuePair<string, StringSizePair> substitution in substitutions)
            {
                translations[substitution.Key] = substitution.Value;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Exception: " + ex.ToString());
        }
        return translations;
    }

    /// <summary>
    /// Parses a line-per-entry file loaded through ExternalData, of the form "KEY" =
    /// "size|modifiers|text";. For example, the line "HELLO" = "28|U|Hi there"; gives the key
    /// HELLO, the parts "28", "U" and "Hi there", and the stored value ("HI THERE", 28).
    /// </summary>
    public static Dictionary<string, StringSizePair> ParseLprojWithFile(string filename)
    {
        Dictionary<string, StringSizePair> translations = new Dictionary<string, StringSizePair>();
        Dictionary<string, string> substituteKeys = new Dictionary<string, string>();
        translations.Clear();
        try
        {
            using (StringReader stringReader = new StringReader(ExternalData.LoadTextFromExternalData(filename)))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    // Each line has its own try. A line without '=', with fewer than three '|'
                    // parts or with a bad size, blank lines included, is logged as a warning and
                    // skipped, and parsing continues.
                    try
                    {
                        string[] keyAndValue = line.Split(new char[]
                        {
                            '='
                        }, 2);
                        // The key loses surrounding whitespace and quotes. Escaped quotes in the
                        // value are unescaped before the trailing ';' and the surrounding quotes
                        // are trimmed.
                        keyAndValue[0] = keyAndValue[0].Trim().Trim(new char[]
                        {
                            '"'
                        });
                        keyAndValue[1] = keyAndValue[1].Replace("\\\"", "\"");
                        keyAndValue[1] = keyAndValue[1].Trim().TrimEnd(new char[]
                        {
                            ';'
                        });
                        keyAndValue[1] = keyAndValue[1].Trim(new char[]
                        {
                            '"'
                        });
                        // A limit of 3 keeps any further '|' characters inside the text part.
                        string[] valueParts = keyAndValue[1].Split(new char[]
                        {
                            '|'
                        }, 3);
                        int fontSize = int.Parse(valueParts[0], CultureInfo.InvariantCulture);
                        string[] modifiers = valueParts[1].Split(new char[]
                        {
                            ' '
                        });
                        string translatedText = valueParts[2];
                        string substituteKey = null;
                        bool isForOtherPlatform = false;
                        bool isForThisPlatform = false;
                        // Modifier handling, platform filtering and duplicate handling follow the
                        // same rules as in ParseLORVOZAFormatWithFile.
                        foreach (string modifier in modifiers)
                        {
                            if (modifier == "U")
                            {
                                translatedText = translatedText.ToUpper();
                            }
                            if (PlatformConfig.IsPCMac)
                            {
                                if (modifier == "IOS")
                                {
                                    isForOtherPlatform = true;
                                }
                                if (modifier == "PC")
                                {
                                    isForThisPlatform = true;
                                }
                                if (modifier.StartsWith("PC:"))
                                {
                                    substituteKey = modifier.Split(new char[]
                                    {
                                        ':'
                                    }, 2)[1];
                                }
                            }
                            else
                            {
                                if (modifier == "PC")
                                {
                                    isForOtherPlatform = true;
                                }
                                if (modifier == "IOS")
                                {
                                    isForThisPlatform = true;
                                }
                                if (modifier.StartsWith("IOS:"))
                                {
                                    substituteKey = modifier.Split(new char[]
                                    {
                                        ':'
                                    }, 2)[1];
                                }
                            }
                        }
                        if (isForOtherPlatform && !isForThisPlatform)
                        {
                            continue;
                        }
                        if (substituteKey != null)
                        {
                            try
                            {
                                substituteKeys.Add(keyAndValue[0], substituteKey);
                            }
                            catch
                            {
                                Debug.LogError("Duplicate Key with 'substitute' (" + keyAndValue[0] + ")");
                            }
                        }
                        StringSizePair stringSizePair = new StringSizePair(translatedText, fontSize);
                        try
                        {
                            translations.Add(keyAndValue[0], stringSizePair);
                        }
                        catch
                        {
                            if (translations[keyAndValue[0]].str == stringSizePair.str)
                            {
                                Debug.LogError("Duplicate Key (" + keyAndValue[0] + ") - SAME TEXT\n" + translations[keyAndValue[0]].str);
                            }
                            else
                            {
                                Debug.LogError("Duplicate Key (" + keyAndValue[0] + ") - DIFFERENT TEXT\n1st Text : " + translations[keyAndValue[0]].str + "\n2nd Text : " + stringSizePair.str);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogWarning("Exception: " + ex.ToString());
                    }
                }
                // Substitution runs the same one-level pass as the LORVOZA parser, using values
                // taken before any write.
                Dictionary<string, StringSizePair> substitutions = new Dictionary<string, StringSizePair>();
                foreach (KeyValuePair<string, string> substitute in substituteKeys)
                {
                    if (translations.ContainsKey(substitute.Value))
                    {
                        substitutions[substitute.Key] = translations[substitute.Value];
                    }
                }
                foreach (KeyValuePair<string, StringSizePair> substitution in substitutions)
                {
                    translations[substitution.Key] = substitution.Value;
                }
            }
        }
        catch (Exception ex2)
        {
            // Catches failures outside the per-line handler, such as loading the file or the
            // substitution pass, and returns the entries gathered so far.
            Debug.Log("Exception: " + ex2.ToString());
        }
        return translations;
    }
}
