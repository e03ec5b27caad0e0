/*
 * Runs the credits scene: it fades out the Fade overlay, plays the credits track, scrolls the list
 * to the bottom on its own and returns to the title scene on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsSceneController : MonoBehaviour
{
    public GameObject scrollview;
    private float timer;
    private float maxTime = 6f;
    private int backButton;

    // Start is called before the first frame update
    private void Start()
    {
        LeanTween.alpha(GameObject.Find("Fade").GetComponent<Image>().rectTransform, 0f, 1f);
        MusicSingleton.playAudio("Pixel-Quirk_Credits");
    }

    public void backClicked()
    {
        SceneManager.LoadScene("TitleScene");
    }

    # region keyboard support

    private void Update()
    {
        // Two presses within two seconds leave the scene, since each press schedules a reset of
        // the count.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            backButton++;
            if (backButton >= 2) {
                SceneManager.LoadScene("TitleScene");
            }
            StartCoroutine(TimerUtil.DelaySeconds(() => {
                backButton = 0;
            }, 2f));
        }

        // Time runs at 0.25 speed, or 0.66 with the left button held, so with maxTime 6 the scroll
        // reaches the bottom after 24 seconds, or about 9.
        timer += Input.GetMouseButton(0)? Time.deltaTime * 0.66f : Time.deltaTime * 0.25f;
        scrollview.GetComponent<ScrollRect>().verticalNormalizedPosition = Mathf.Max(0, 1 -(timer/ maxTime));
    }
    #endregion
}
