/// <summary>
/// The BUY button on Android: Google Play billing.
/// </summary>
public class EpisodeButtonAndroid : EpisodeButton
{
}
