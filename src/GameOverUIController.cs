/*
 * Runs the continue-or-quit menu shown when the player dies. init opens the menu with a gold price
 * and the ad views left. The gold button or a reward ad then leads to ContinueGame, which revives
 * and saves the player, and a true argument counts one ad view. Update counts down while the menu
 * is open and no ad was chosen. When the timer reaches zero, it resets the run and requests an
 * interstitial bound for the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameOverUIController : MonoBehaviour
{
    public GameObject gameOverMenu;
    private GameObject player;
    private int goldLeft;
    /// <summary>
    /// Starts at 10 until initButton or a gold attempt sets it to 15; init does not touch it.
    /// </summary>
    private float timer = 10f;
    /// <summary>
    /// Cap compared with GameManager.adviews, which softReset sets back to 0.
    /// </summary>
    private int maxAdViews = 5;
    /// <summary>
    /// While true, the countdown in Update is frozen; nothing in this class sets it back to false.
    /// </summary>
    public bool clickedAd = false;
    void Start()
    {
        
    }
    public void initButton()
    {
        timer = 15f;
        // The count never shows below 0.
        gameOverMenu.transform.Find("GameOverMenuInner").Find("AdOption").GetComponentInChildren<Text>().text = string.Format("View Ad ({0} left)", Mathf.Max(0, maxAdViews - GameManager.adviews).ToString());
        gameOverMenu.transform.Find("GameOverMenuInner").Find("AdOption").GetComponent<Button>().interactable = true;
    }
    public void init(GameObject player)
    {
        this.player = player;
        gameOverMenu.SetActive(true);
        // The price is the greater of 50 per level plus 50 and half the gold, rounded up. At level
        // 2, 500 gold gives max(150, 250) = 250, and 100 gold gives 150, which is more than the
        // player owns.
        goldLeft = (int)Mathf.Max(50 + GameManager.currentLevel * 50, Mathf.Ceil(player.GetComponent<PlayerController>().gold / 2f));
        gameOverMenu.transform.Find("GameOverMenuInner").Find("CoinsOption").GetComponentInChildren<Text>().text = string.Format("Pay {0} Gold", goldLeft);
        gameOverMenu.transform.Find("GameOverMenuInner").Find("AdOption").GetComponentInChildren<Text>().text = string.Format("View Ad ({0} left)", Mathf.Max(0, maxAdViews - GameManager.adviews).ToString());
        // Once adviews reaches the cap, the ad button is disabled and its label reads 0 left.
        if (GameManager.adviews >= maxAdViews)
        {
            gameOverMenu.transform.Find("GameOverMenuInner").Find("AdOption").GetComponent<Button>().interactable = false;
        }
    }
    public void OnAdContinueButtonPressed()
    {
        MusicSingleton.playSoundOnce("button");
        clickedAd = true;
        // Found by global name rather than through gameOverMenu; disabling it keeps it from being
        // pressed again while the ad loads.
        GameObject.Find("AdOption").GetComponent<Button>().interactable = false;
        GameObject.Find("AdOption").GetComponentInChildren<Text>().text = "Loading ad";
        GetComponent<GoogleAPIController>().requestRewardAd(GoogleAPIController.rewardType.CONTINUE);

    }
    public void briefMessage(string s)
    {
        gameOverMenu.transform.Find("GameOverMenuInner").Find("Title").GetComponent<Text>().text = s;
        // The title goes back to the slain prompt after 1.5 seconds.
        StartCoroutine(TimerUtil.DelaySeconds(() => {
            gameOverMenu.transform.Find("GameOverMenuInner").Find("Title").GetComponent<Text>().text = "You have been slain...\nContinue?";
        }, 1.5f));
    }
    public void OnContinueButtonPressed()
    {
        // The countdown restarts before the gold check, so a failed attempt also buys time.
        timer = 15f;
        if (player.GetComponent<PlayerController>().gold >= goldLeft)
        {
            MusicSingleton.playSoundOnce("button");
            player.GetComponent<PlayerController>().gold -= goldLeft;
            ContinueGame(false);
        }
        else
        {
            MusicSingleton.playSoundOnce("decline");
            briefMessage("You don't have enough coins...");
        }
    }
    public void ContinueGame(bool fromAd)
    {
        if (fromAd)
        {
            GameManager.adviews++;
        }
        gameOverMenu.SetActive(false);
        player.SetActive(true);
        // Health is set to 67% of baseMaxHP, truncated, so 100 becomes 67.
        player.GetComponent<PlayerController>().health = (int)(player.GetComponent<PlayerController>().baseMaxHP * .67f);
        StatCanvas s = player.GetComponentInChildren<StatCanvas>();
        if (s != null)
        {
            s.updateStatCanvas();
        }
        player.GetComponent<PlayerController>().setStats();
        GetComponent<TopNavUIController>().updateTopNav();
        // destroyAds runs now and again 1.5 seconds later.
        GetComponent<GoogleAPIController>().destroyAds();
        StartCoroutine(TimerUtil.DelaySeconds(() => {
            GetComponent<GoogleAPIController>().destroyAds();
        }, 1.5f));
        
        // Saves the revived state, including any gold already deducted.
        FileHandler.Instance.Save(GameManager.player.GetComponent<PlayerController>().getPlayerSaveData());
    }
    private void Update()
    {
        if (gameOverMenu.activeSelf && !clickedAd)
        {
            timer -= Time.deltaTime;
            // The "##" format rounds and drops a zero, so 9.6 shows "10" and 0.3 shows nothing.
            gameOverMenu.transform.Find("GameOverMenuInner").Find("ContinueTimer").GetComponent<Text>().text = Mathf.Max(0f, timer).ToString("##");
        }
        // Runs once: the controller stops updating while the interstitial leads to the title.
        if (timer <= 0f)
        {
            // This check runs even while the menu is hidden, but timer only falls while the menu
            // is shown and no ad was clicked; GameManager.reset deletes the save before the title
            // scene is requested.
            enabled = false;
            GameManager.reset();
            GoogleAPIController.nextScene = "TitleScene";
            GetComponent<GoogleAPIController>().requestInterstitial();
        }
    }
}
