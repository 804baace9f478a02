/// <summary>
/// The BUY button on Android: the purchase goes through Google Play billing (IABAndroid), whose
/// answer for this content comes back through IABAndroidManager's events.
/// </summary>
public class EpisodeButtonAndroid : EpisodeButton
{
	protected override void Purchase()
	{
		IABAndroidManager.purchaseSucceededEvent += PurchaseSucceeded;
		IABAndroidManager.purchaseFailedEvent += PurchaseFailed;
		IABAndroid.purchaseProduct(gamecontent.ProductIdentifier);
	}

	private void OnDestroy()
	{
		StopListening();
	}

	private void StopListening()
	{
		IABAndroidManager.purchaseSucceededEvent -= PurchaseSucceeded;
		IABAndroidManager.purchaseFailedEvent -= PurchaseFailed;
	}

	private void PurchaseSucceeded(string productId)
	{
		if (productId == gamecontent.ProductIdentifier)
		{
			StopListening();
			OnPurchaseSucceeded();
		}
	}

	private void PurchaseFailed(string error)
	{
		StopListening();
		OnPurchaseFailed(error);
	}
}
