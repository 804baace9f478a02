/*
 * Keeps a single scene-persistent carrier object, looked up by its type name, so productIdentifier
 * survives scene loads.
 */
using UnityEngine;

public class WorldMapParamObject : MonoBehaviour
{
    public string productIdentifier = string.Empty;

    private void Awake()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    public static WorldMapParamObject GetOrCreate()
    {
        // If an object with this name exists but lacks the component, GetComponent returns null; a
        // newly created one is made persistent by Awake when the component is added.
        GameObject carrier = GameObject.Find(typeof (WorldMapParamObject).ToString());
        if (carrier == null)
        {
            carrier = new GameObject(typeof (WorldMapParamObject).ToString());
            return carrier.AddComponent<WorldMapParamObject>();
        }
        return carrier.GetComponent<WorldMapParamObject>();
    }
}
