// Stand-in for the older MiniJSON plugin: objects as Hashtable, arrays as ArrayList, numbers as double.
// Hands on to MiniJSON.Json for the text itself.
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public static class MiniJSON_OLD
{
    /// <summary>The value, or null when the text is not JSON.</summary>
    public static object JsonDecode(string json)
    {
        return Convert(Json.Deserialize(json));
    }

    private static object Convert(object value)
    {
        if (value is Dictionary<string, object>)
        {
            Hashtable table = new Hashtable();
            foreach (KeyValuePair<string, object> entry in (Dictionary<string, object>)value)
            {
                table[entry.Key] = Convert(entry.Value);
            }
            return table;
        }
        if (value is List<object>)
        {
            ArrayList list = new ArrayList();
            foreach (object item in (List<object>)value)
            {
                list.Add(Convert(item));
            }
            return list;
        }
        if (value is long)
        {
            return (double)(long)value;
        }
        return value;
    }

    public static string JsonEncode(object json)
    {
        return Json.Serialize(json);
    }
}
