using System;
using UnityEngine;

/*
 * Responsible for: selfexplanatory. 
 */

[Serializable]
public class Collectible : ObjectEntity {
    //Reference to item acted upon. 
    public Item i;

    public Collectible(){}
    
     // Start is called before the first frame update
    void Start()
    {
        base.Start();
        GameObject g = GameManager.inst("ItemHighlight");

        g.transform.SetParent(transform);
        
        g.transform.localPosition = Vector2.zero;
    }
     //Owner tries to add item to their inventory, whether through a function call here or in AI things. Not sure which. If successful destroys object (could change to inactive if rerendering things on side too bothersome)
    public override void actedUpon(Actor a){
        if (a is PlayerController){
            PlayerController player = (PlayerController) a;
            // A full inventory still accepts items that would stack onto an existing entry.
            if (player.inventory.Count < player.maxInventory || player.existsInInventory(CraftManager.getItemByName(name))){
                GameManager.interactibleMap[c.x, c.y] = null;
                
                // A preset nonzero amount is kept; otherwise the amount is rolled with an
                // exclusive upper bound, e.g. level 3 with power 4 gives 1 to 9.
                int rand = i != null && i.amount != 0 ? i.amount : UnityEngine.Random.Range(1, GameManager.currentLevel * 2 + Mathf.Min(9, a.baseHarvestPower));

                Item item = CraftManager.getItemByName(name);

                // The item is looked up by the object's name, and the stored item is used only
                // when that lookup returns null.
                i = item != null ? item : i;
                i.amount = rand;
                 MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
                GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(a.gameObject.transform.position, i.itemName + " x" + i.amount, Color.white, 25, .03f, 1.5f);
            
                
                a.addToInventory(i);
                Destroy(this.gameObject);
            } else {
                GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(a.gameObject.transform.position, "Inventory Full!", Color.red, 25, .03f, 1.5f);
            }
        } else if (a is AIEnemyController && i != null && i.itemName != null){
            ((AIEnemyController)a).drops = new string[]{i.itemName};
            Destroy(this.gameObject);
        } 
    }

     // Update is called once per frame
    void Update(){
    }
}
