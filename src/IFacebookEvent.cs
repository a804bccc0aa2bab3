/// <summary>
/// One Facebook target per platform; FacebookEventHelper picks it.
/// </summary>
public interface IFacebookEvent
{
    void logCustomEvent(string eventName, string parameters);

    void logPurchaseEvent(string price, string currency);
}
