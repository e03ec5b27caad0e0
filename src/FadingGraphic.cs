/*
 * Fades the attached UI Graphic by having iTween drive a value between 0 and 1 and pass each step
 * to setAlpha by name. The fade-in overloads can also call a named method on another object when
 * they finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadingGraphic : MonoBehaviour
{
    public FadingGraphic() : base()
    {
    }

    public void fadeOut(float time)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "easeType", iTween.EaseType.easeInOutCubic, "onupdate", "setAlpha"));
    }

    /// <summary>
    /// Keeps the color channels and replaces only alpha. It must stay public under this name for
    /// iTween's onupdate to reach it.
    /// </summary>
    public void setAlpha(float f)
    {
        var graphic = transform.GetComponent<Graphic>();
        graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, f);
    }

    public void fadeIn(float time, GameObject obj, string fn, string param)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", time, "easeType", iTween.EaseType.easeInOutCubic, "onupdate", "setAlpha", "oncomplete", fn, "oncompletetarget", obj, "oncompleteparams", param));
    }

    public void fadeIn(float time, GameObject obj, string fn)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", time, "easeType", iTween.EaseType.easeInOutCubic, "onupdate", "setAlpha", "oncomplete", fn, "oncompletetarget", obj));
    }
}
