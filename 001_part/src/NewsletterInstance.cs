/// <summary>
/// Contract for a newsletter service: subscribe, and ask whether a subscription exists.
/// </summary>
public interface NewsletterInstance {
    void Subscribe();
    bool IsSubscribed();
}
