/*
 * Adds extension methods that route JSON encoding and decoding through the MiniJSON_OLD parser;
 * the decoders return null when the top-level value is not the expected collection type.
 */
using MiniJSON;
using System.Collections.Generic;
using System.Collections;

public static class MiniJsonExtensions
{
	public static string toJson(this Hashtable obj)
	{
		return MiniJSON_OLD.JsonEncode(obj);
	}

    public static string toJson(this Dictionary<string, string> obj) {
        return MiniJSON_OLD.JsonEncode(obj);
    }
	
	public static ArrayList arrayListFromJson(this string json)
	{
		return MiniJSON_OLD.JsonDecode(json) as ArrayList;
	}

	public static Hashtable hashtableFromJson(this string json)
	{
		return MiniJSON_OLD.JsonDecode(json) as Hashtable;
	}
}
