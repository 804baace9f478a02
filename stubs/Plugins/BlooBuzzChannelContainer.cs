// Stand-in for the BlooBuzz ad channel plugin: the channel's switch is held and logged; nothing shows.
using UnityEngine;

public static class BlooBuzzChannelContainer
{
    private static bool enabled;

    public static bool Enabled
    {
        get { return enabled; }
        set
        {
            enabled = value;
            Debug.Log("BlooBuzzChannelContainer.Enabled " + value);
        }
    }
}
