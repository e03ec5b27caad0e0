using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

/// <summary>
/// Banner, interstitial and rewarded ads for the title and the gameplay canvas. A reward unlocks
/// the superior buffs (title) or revives the player (game over).
/// </summary>
public class GoogleAPIController : MonoBehaviour
{
    public enum rewardType { BUFF, CONTINUE }

    public static bool showAds = true;
    public static string nextScene;

    private BannerView banner;
    private RewardedAd rewarded;
    private bool leaving;

    public void requestBanner()
    {
        if (!showAds)
        {
            return;
        }
        if (banner != null)
        {
            banner.Destroy();
        }
        banner = new BannerView(AdPosition.Bottom);
        banner.LoadAd(new AdRequest());
    }

    public void destroyAds()
    {
        if (banner != null)
        {
            banner.Destroy();
            banner = null;
        }
        if (rewarded != null)
        {
            rewarded.Destroy();
            rewarded = null;
        }
    }

    /// <summary>
    /// Shows an interstitial, then loads nextScene (at once without ads, or when the ad fails).
    /// Called every frame once the game-over timer ends, so only the first call counts.
    /// </summary>
    public void requestInterstitial()
    {
        if (leaving)
        {
            return;
        }
        leaving = true;
        if (!showAds)
        {
            SceneManager.LoadScene(nextScene);
            return;
        }
        InterstitialAd ad = new InterstitialAd();
        ad.OnAdLoaded += (sender, args) => ad.Show();
        ad.OnAdFailedToLoad += (sender, args) => SceneManager.LoadScene(nextScene);
        ad.OnAdClosed += (sender, args) => SceneManager.LoadScene(nextScene);
        ad.LoadAd(new AdRequest());
    }

    /// <summary>
    /// Rewarded ads are offered whatever showAds says: the player asks for them.
    /// </summary>
    public void requestRewardAd(rewardType type)
    {
        if (rewarded != null)
        {
            rewarded.Destroy();
        }
        bool earned = false;
        RewardedAd ad = new RewardedAd();
        rewarded = ad;
        ad.OnAdLoaded += (sender, args) => ad.Show();
        ad.OnUserEarnedReward += (sender, args) =>
        {
            earned = true;
            reward(type);
        };
        ad.OnAdFailedToLoad += (sender, args) => noReward(type, "Could not load ad...");
        ad.OnAdClosed += (sender, args) =>
        {
            if (!earned)
            {
                noReward(type, "Watch the whole ad to continue.");
            }
        };
        ad.LoadAd(new AdRequest());
    }

    private void reward(rewardType type)
    {
        if (type == rewardType.BUFF)
        {
            GetComponent<TitleSceneController>().SuperiorBuffs();
        }
        else
        {
            GetComponent<GameOverUIController>().clickedAd = false;
            GetComponent<GameOverUIController>().initButton();
            GetComponent<GameOverUIController>().ContinueGame(true);
        }
    }

    private void noReward(rewardType type, string message)
    {
        if (type == rewardType.BUFF)
        {
            GameObject group = GameObject.Find("UnlockBuffGroup");
            if (group != null)
            {
                group.GetComponentInChildren<Text>().text = "Could not load ad. Try again?";
                group.GetComponentInChildren<Button>().interactable = true;
            }
        }
        else
        {
            GameOverUIController gameOver = GetComponent<GameOverUIController>();
            // The game-over countdown, paused for the ad, runs again.
            gameOver.clickedAd = false;
            gameOver.initButton();
            gameOver.briefMessage(message);
        }
    }
}
