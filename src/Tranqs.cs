/*
 * A consumable that, when used, gives a fresh Tranqs buff to each enemy on the coordinates
 * returned by owner.getAdjacentCoords(2) and harvests any harvestable on those coordinates.
 * useItem returns true in every case.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable()]
public class Tranqs : Consumable
{
    public string description = "-5 ATK for 10 turns to enemies surrounding you.";

    public Tranqs(string itemName, int amount, Actor owner, int cost = 0):base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.sprite = itemName;
    }

    public override bool useItem()
    {
        GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
        foreach(Coordinates c in owner.getAdjacentCoords(2))
        {
            GameObject go = GameManager.ObjectEntityInSpot(c);
            // A harvestable is reached only when ObjectEntityInSpot finds an object at that spot
            // and the object has no AIEnemyController.
            if(go != null){
                if(go.GetComponent<AIEnemyController>() != null)
                {
                    // A new Buff is built for each enemy, so no two enemies share one instance.
                    Buff b = new Buff(true, 0, -5, 0, 0, 0, 0 , 0, 10, 0, "Tranqs", false);
                    b.applyBuff(go.GetComponent<AIEnemyController>());
                }
                else if(GameManager.interactibleMap[c.x,c.y] != null && GameManager.interactibleMap[c.x,c.y].GetComponent<Harvestable>() != null)
                {
                    GameManager.interactibleMap[c.x,c.y].GetComponent<Harvestable>().harvest(100, owner);
                }
            }
        }
        return true;
    }

    public override string ToString()
    {
        // Returns the item name followed by the description.
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }

    
}
