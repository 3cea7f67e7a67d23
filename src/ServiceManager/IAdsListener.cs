namespace ServiceManager
{
    /// <summary>
    /// The interstitial ad networks.
    /// </summary>
    public enum IAdsType
    {
        IAdMob
    }

    /// <summary>
    /// Told of an interstitial network's events.
    /// </summary>
    public interface IAdsListener
    {
        void OnInit(IAdsType type, bool success);

        void OnAdFailedToLoad(IAdsType type, string message);

        void OnClosed(IAdsType type);

        void OnOpened(IAdsType type);
    }
}
