/*
 * Rebuilds a panel listing the player's relics, one card per relic, reusing the buff list item
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;
public class RelicsUIController : MonoBehaviour
{
    public GameObject relicsPanel = null;

    private void Start()
    {
        
    }

    public void showRelics()
    {
        foreach (Transform t in relicsPanel.transform)
        {
            GameObject.Destroy(t.gameObject);
        }
        
        // Each card shows the name and description and loads its icon from "Sprites/" plus the
        // relic name, so icon assets carry the relic names.
        foreach (Relic b in GameManager.player.GetComponent<PlayerController>().relics)
        {
            GameObject go = GameManager.inst("BuffUIItem");
            go.transform.SetParent(relicsPanel.transform);
            go.transform.localScale = Vector3.one;

            go.transform.Find("BuffInner").Find("Description").GetComponent<Text>().text = b.relicName + "\n" + b.description;
            go.transform.Find("BuffInner").Find("BuffIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + b.relicName);
        }
    }

    private void Update()
    {
        
    }
}
