// Stand-in for the native icons plugin binding: the native side asks for no newsletter button.
public static class iOSIconsBinding
{
    public static bool MustShowNewsletterSubscriptionButton()
    {
        return false;
    }
}
