// Stand-in for the Google Mobile Ads SDK (not its code): ads that load after half a second (or fail when GAME_ADS_FAIL=1), show at once, never a purchase.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// LoadAd raises OnAdLoaded, or OnAdFailedToLoad when GAME_ADS_FAIL=1, half a second later, as
    /// an ad arrives over the network. A destroyed ad raises nothing more.
    /// </summary>
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        protected bool loaded;
        protected bool destroyed;

        private static MonoBehaviour network;

        public void LoadAd(AdRequest request)
        {
            if (network == null)
            {
                GameObject o = new GameObject("AdNetwork");
                UnityEngine.Object.DontDestroyOnLoad(o);
                network = o.AddComponent<AdNetwork>();
            }
            network.StartCoroutine(arrive());
        }

        private IEnumerator arrive()
        {
            yield return new WaitForSeconds(.5f);
            if (destroyed)
            {
                yield break;
            }
            if (Environment.GetEnvironmentVariable("GAME_ADS_FAIL") == "1")
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
                yield break;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }

        protected void close()
        {
            loaded = false;
            if (!destroyed)
            {
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class AdNetwork : MonoBehaviour
    {
    }

    public class BannerView : Ad
    {
        public BannerView(AdPosition position)
        {
        }
    }

    public class InterstitialAd : Ad
    {
        public void Show()
        {
            if (loaded && !destroyed)
            {
                close();
            }
        }
    }

    /// <summary>
    /// Show pays the reward (OnUserEarnedReward), then closes.
    /// </summary>
    public class RewardedAd : Ad
    {
        public event EventHandler<EventArgs> OnUserEarnedReward;

        public void Show()
        {
            if (!loaded || destroyed)
            {
                return;
            }
            OnUserEarnedReward?.Invoke(this, EventArgs.Empty);
            close();
        }
    }
}
