using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small display over an actor (its parent object) with the Health and Attack texts.
/// </summary>
public class StatCanvas : MonoBehaviour
{
    void Start()
    {
        updateStatCanvas();
    }

    public void updateStatCanvas()
    {
        Actor actor = transform.parent == null ? null : transform.parent.GetComponent<Actor>();
        if (actor == null)
        {
            return;
        }
        transform.Find("Health").GetComponent<Text>().text = Mathf.Max(0, actor.health).ToString();
        transform.Find("Attack").GetComponent<Text>().text = actor.atk.ToString();
    }
}
