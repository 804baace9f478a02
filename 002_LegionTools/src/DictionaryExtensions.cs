using System.Collections.Generic;

public static class DictionaryExtensions
{
    /// <summary>
    /// Adds every pair of source; a key already in target throws, as Add does.
    /// </summary>
    public static void AddRange<K, V>(this IDictionary<K, V> target, IDictionary<K, V> source)
    {
        foreach (KeyValuePair<K, V> pair in source)
        {
            target.Add(pair);
        }
    }
}
