// Stand-in for the BlooBuzz ad channel plugin: the channel's switch is logged; nothing shows.
using UnityEngine;

public static class BlooBuzzChannelContainer
{
    public static bool Enabled
    {
        set { Debug.Log("BlooBuzzChannelContainer.Enabled " + value); }
    }
}
