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

    private LprojParser()
    {
    }

    /// <summary>
    /// Entries are split on "\n;". The first line of each is "Key|FontSize|Modifiers" and the rest
    /// is the text. A parse failure ends the whole parse, and the entries already read are
    /// returned.
    /// </summary>
    public static Dictionary<string, StringSizePair> ParseLORVOZAFormatWithFile(string fileContent)
    {
        Dictionary<string, StringSizePair> dictionary = new Dictionary<string, StringSizePair>();
        Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
        dictionary.Clear();
        try
        {
            Regex regex = new Regex("\\n;");
            string[] array = regex.Split(fileContent);
            foreach (string text in array)
            {
                string[] array2 = new StringReader(text).ReadLine().TrimStart(new char[]
                {
                    ';'
                }).Split(new char[]
                {
                    '|'
                });
                StringReader stringReader = new StringReader(text);
                stringReader.ReadLine();
                string text2 = stringReader.ReadToEnd();
                // Line breaks are kept as "@@" and carriage returns dropped. Trimming '@' also
                // strips any leading or trailing breaks.
                text2 = text2.Replace("\n", "@@");
                text2 = text2.Replace("\r", string.Empty);
                text2 = text2.Trim().Trim(new char[]
                {
                    '@'
                });
                int fontSize = int.Parse(array2[1], CultureInfo.InvariantCulture);
                string[] array3 = array2[2].Split(new char[]
                {
                    ' '
                });
                string text3 = null;
                bool flag = false;
                bool flag2 = false;
                string[] array4 = array3;
                foreach (string text4 in array4)
                {
                    // Modifiers are space separated. "U" upper-cases the text. On PC/Mac, "IOS"
                    // marks the entry for another platform and "PC" marks it for this one; other
                    // builds swap the roles. "PC:key" or "IOS:key" names a substitute key for this
                    // platform.
                    if (text4 == "U")
                    {
                        text2 = text2.ToUpper();
                    }
                    if (PlatformConfig.IsPCMac)
                    {
                        if (text4 == "IOS")
                        {
                            flag = true;
                        }
                        if (text4 == "PC")
                        {
                            flag2 = true;
                        }
                        if (text4.StartsWith("PC:"))
                        {
                            text3 = text4.Split(new char[]
                            {
                                ':'
                            }, 2)[1];
                        }
                    }
                    else
                    {
                        if (text4 == "PC")
                        {
                            flag = true;
                        }
                        if (text4 == "IOS")
                        {
                            flag2 = true;
                        }
                        if (text4.StartsWith("IOS:"))
                        {
                            text3 = text4.Split(new char[]
                            {
                                ':'
                            }, 2)[1];
                        }
                    }
                }
                // An entry tagged only for the other platform is skipped. One tagged for both is
                // kept.
                if (flag && !flag2)
                {
                    continue;
                }
                if (text3 != null)
                {
                    try
                    {
                        dictionary2.Add(array2[0], text3);
                    }
                    catch
                    {
                        Debug.LogError("Duplicate Key with 'substitute' (" + array2[0] + ")");
                    }
                }
                // A duplicate key keeps its first text; the later one is only logged.
                StringSizePair stringSizePair = new StringSizePair(text2, fontSize);
                try
                {
                    dictionary.Add(array2[0], stringSizePair);
                }
                catch
                {
                    if (dictionary[array2[0]].str == stringSizePair.str)
                    {
                        Debug.LogError("Duplicate Key (" + array2[0] + ") - SAME TEXT\n" + dictionary[array2[0]].str);
                    }
                    else
                    {
                        Debug.LogError("Duplicate Key (" + array2[0] + ") - DIFFERENT TEXT\n1st Text : " + dictionary[array2[0]].str + "\n2nd Text : " + stringSizePair.str);
                    }
                }
            }
            // Substitutions run after all entries are in, so they can point forward. A key whose
            // target is missing keeps its own text. Targets are read before any writes, so chains
            // are not followed.
            Dictionary<string, StringSizePair> dictionary4 = new Dictionary<string, StringSizePair>();
            foreach (KeyValuePair<string, string> item in dictionary2)
            {
                if (dictionary.ContainsKey(item.Value))
                {
                    dictionary4[item.Key] = dictionary[item.Value];
                }
            }
            foreach (KeyValuePair<string, StringSizePair> item2 in dictionary4)
            {
                dictionary[item2.Key] = item2.Value;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Exception: " + ex.ToString());
        }
        return dictionary;
    }

    /// <summary>
    /// Reads lines of the form "key" = "size|modifiers|text"; and follows the same platform and
    /// substitute rules. A bad line is warned and skipped without stopping the file.
    /// </summary>
    public static Dictionary<string, StringSizePair> ParseLprojWithFile(string filename)
    {
        Dictionary<string, StringSizePair> dictionary = new Dictionary<string, StringSizePair>();
        Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
        dictionary.Clear();
        try
        {
            using (StringReader stringReader = new StringReader(ExternalData.LoadTextFromExternalData(filename)))
            {
                string text;
                while ((text = stringReader.ReadLine()) != null)
                {
                    try
                    {
                        string[] array2 = text.Split(new char[]
                        {
                            '='
                        }, 2);
                        array2[0] = array2[0].Trim().Trim(new char[]
                        {
                            '"'
                        });
                        array2[1] = array2[1].Replace("\\\"", "\"");
                        array2[1] = array2[1].Trim().TrimEnd(new char[]
                        {
                            ';'
                        });
                        array2[1] = array2[1].Trim(new char[]
                        {
                            '"'
                        });
                        // Splitting at most 3 parts lets the text itself contain '|'.
                        string[] array3 = array2[1].Split(new char[]
                        {
                            '|'
                        }, 3);
                        int fontSize = int.Parse(array3[0], CultureInfo.InvariantCulture);
                        string[] array4 = array3[1].Split(new char[]
                        {
                            ' '
                        });
                        string text2 = array3[2];
                        string text3 = null;
                        bool flag = false;
                        bool flag2 = false;
                        string[] array5 = array4;
                        foreach (string text4 in array5)
                        {
                            if (text4 == "U")
                            {
                                text2 = text2.ToUpper();
                            }
                            if (PlatformConfig.IsPCMac)
                            {
                                if (text4 == "IOS")
                                {
                                    flag = true;
                                }
                                if (text4 == "PC")
                                {
                                    flag2 = true;
                                }
                                if (text4.StartsWith("PC:"))
                                {
                                    text3 = text4.Split(new char[]
                                    {
                                        ':'
                                    }, 2)[1];
                                }
                            }
                            else
                            {
                                if (text4 == "PC")
                                {
                                    flag = true;
                                }
                                if (text4 == "IOS")
                                {
                                    flag2 = true;
                                }
                                if (text4.StartsWith("IOS:"))
                                {
                                    text3 = text4.Split(new char[]
                                    {
                                        ':'
                                    }, 2)[1];
                                }
                            }
                        }
                        if (flag && !flag2)
                        {
                            continue;
                        }
                        if (text3 != null)
                        {
                            try
                            {
                                dictionary2.Add(array2[0], text3);
                            }
                            catch
                            {
                                Debug.LogError("Duplicate Key with 'substitute' (" + array2[0] + ")");
                            }
                        }
                        StringSizePair stringSizePair = new StringSizePair(text2, fontSize);
                        try
                        {
                            dictionary.Add(array2[0], stringSizePair);
                        }
                        catch
                        {
                            if (dictionary[array2[0]].str == stringSizePair.str)
                            {
                                Debug.LogError("Duplicate Key (" + array2[0] + ") - SAME TEXT\n" + dictionary[array2[0]].str);
                            }
                            else
                            {
                                Debug.LogError("Duplicate Key (" + array2[0] + ") - DIFFERENT TEXT\n1st Text : " + dictionary[array2[0]].str + "\n2nd Text : " + stringSizePair.str);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogWarning("Exception: " + ex.ToString());
                    }
                }
                Dictionary<string, StringSizePair> dictionary4 = new Dictionary<string, StringSizePair>();
                foreach (KeyValuePair<string, string> item in dictionary2)
                {
                    if (dictionary.ContainsKey(item.Value))
                    {
                        dictionary4[item.Key] = dictionary[item.Value];
                    }
                }
                foreach (KeyValuePair<string, StringSizePair> item2 in dictionary4)
                {
                    dictionary[item2.Key] = item2.Value;
                }
            }
        }
        catch (Exception ex2)
        {
            Debug.Log("Exception: " + ex2.ToString());
        }
        return dictionary;
    }
}
