// Stand-in for the BlooBuzz ad channel plugin's settings: the channel is off in this build.
public static class BCCustomParams
{
    public static bool BlooBuzzChannelEnabled
    {
        get { return false; }
    }
}
