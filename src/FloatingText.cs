/*
 * Shows a short-lived label on the UI canvas. floatUp moves the object under the object named
 * "Canvas", clamps and jitters its horizontal position, and sets the text and colour. It then
 * fades the text out while tweening the object upward over the same duration, and destroys it when
 * the upward move finishes.
 */
using UnityEngine;
using UnityEngine.UI;
public class FloatingText : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void floatUp(Vector2 position, string s, Color c, int size=30, float amount=0.03f, float time=1.5f)
    {
        this.transform.SetParent(GameObject.Find("Canvas").transform);
        Vector2 maxSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        // The limits come from the world x of the screen's top-right corner; if that corner is at
        // x=4, x is held within 0.2..3.45.
        position.x = Mathf.Clamp(position.x, maxSize.x / 20f, 0.8625f * maxSize.x);
        // Random.value is in 0..1, so this shifts x by at most 0.0005 either way.
        position.x += 0.001f*(Random.value - 0.5f);
        
        this.transform.position = position;
        this.transform.localScale = Vector3.one;
        Text t = this.GetComponent<Text>();
        t.color = c;
        t.text = s;
        // The rise is the parent rect's height times amount, scaled again by 0.001 in moveY; a
        // height of 1000 with amount 0.03 gives total 30, so the label rises 0.03 world units.
        float total = this.transform.parent.GetComponent<RectTransform>().rect.height * amount;
        LeanTween.alphaText(this.gameObject.GetComponent<Text>().rectTransform, 0, time).setEase(LeanTweenType.easeInOutExpo);
        // Destruction is tied to the move tween's completion, not to the fade.
        LeanTween.moveY(this.gameObject, this.transform.position.y + total * 0.001f, time).setEase(LeanTweenType.easeOutSine).setOnComplete(() => {
            Destroy(this.gameObject);
        });
    }
    private void destroyThis()
    {
        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
