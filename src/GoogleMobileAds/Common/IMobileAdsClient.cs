using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform-side entry points for global SDK setup and app-wide audio and pause settings.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initialize the SDK.
        void Initialize(string appId);

        // Changes the global application volume.
        void SetApplicationVolume(float volume);
        
        // Changes whether to mute the application.
        void SetApplicationMuted(bool muted);

        // Changes whether the app should pause when entering the background.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
