// Stand-in for the StoreKit plugin: a product of the store.
public class StoreKitProduct
{
    public string productIdentifier;
}
