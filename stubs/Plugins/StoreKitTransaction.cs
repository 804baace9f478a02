// Stand-in for the StoreKit plugin: a store transaction.
public class StoreKitTransaction
{
    public string productIdentifier;
}
