/*
 * Rebuilds the buff panel from the player's current buffs list, with one UI item per buff showing
 * its name, its stat text and a good or bad icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffUIController : MonoBehaviour{
    public GameObject buffPanel;

     // Start is called before the first frame update.
    void Start()
    {    
    }
    
    public void showBuffs()
    {
        // Clears the panel first so repeated calls do not stack duplicates; Destroy takes effect
        // at the end of the frame.
        foreach (Transform child in buffPanel.transform){
			GameObject.Destroy(child.gameObject);
		}
        foreach (Buff b in GameManager.player.GetComponent<PlayerController>().buffs){
            Debug.Log(b.ToString());
            GameObject go = GameManager.inst("BuffUIItem");
            go.transform.SetParent(buffPanel.transform);  
            go.transform.localScale = Vector3.one;
            go.transform.Find("BuffInner").Find("Description").GetComponent<Text>().text = b.name + "\n" +b.ToString();
            // isGood picks the goodbuff sprite and anything else the badbuff sprite, both loaded
            // from Resources.
            go.transform.Find("BuffInner").Find("BuffIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>(!b.isGood ? "Sprites/badbuff" : "Sprites/goodbuff");
        }		
    }
     // Update is called once per frame.
    void Update(){}
}
