/*
 * Runs the tutorial screen: it fades in and returns to the title scene either through the return
 * button or when Escape is pressed twice within two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialSceneController : MonoBehaviour
{
    public GameObject viewport;
    // Start is called before the first frame update
    void Start()
    {
        LeanTween.alpha(GameObject.Find("Fade").GetComponent<Image>().rectTransform, 0f, 2f);
        viewport.GetComponent<RectTransform>().anchorMax = new Vector2(1,0);
    }

    public void OnReturnButtonPressed()
    {
        MusicSingleton.playSoundOnce("UI_Quirky1_PurchaseComplete");
        LeanTween.alpha(GameObject.Find("Fade").GetComponent<Image>().rectTransform, 1f, 1.5f).setOnComplete( delegate()
        {
            SceneManager.LoadScene("TitleScene");
        });
        
    }

    /// <summary>
    /// Counts Escape presses. Each press starts a two-second timer that resets the count to 0, so
    /// only two presses within that window leave the screen.
    /// </summary>
    private int backButton;
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            backButton++;
            if(backButton >= 2)
            {
                SceneManager.LoadScene("TitleScene");
            }
            StartCoroutine(TimerUtil.DelaySeconds( delegate()
            {
                backButton = 0;
            }, 2f));
        }
    }
}
