using UnityEngine;
using UnityEngine.UI;

public class SaveNotification : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Fades in over 0.25 s, holds 1.5 s, then fades out over 0.5 s, about 2.25 s in all.
    /// </summary>
    public void showSaveNotification()
    {
        LeanTween.alpha(GetComponent<Image>().rectTransform, 1f, 0.25f).setOnComplete(()=> 
        {
            StartCoroutine(TimerUtil.DelaySeconds(() =>
            {
                LeanTween.alpha(gameObject.GetComponent<Image>().rectTransform, 0f, 0.5f);
            }, 1.5f));
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
