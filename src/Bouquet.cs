/*
 * A consumable that raises the harvest level through Buff.harvestLevelUp when used, refreshes the
 * top bar and always reports success, so the quick-item handler removes one from the stack.
 */
using System;
using UnityEngine;



[System.Serializable]
public class Bouquet : Consumable
{
    public string description = "Harvest Level Up.";
    public Bouquet(string itemName, int amount, Actor owner, int cost = 0  ) : base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.sprite = itemName;
        
    }

    public override bool useItem()
    {
        Buff.harvestLevelUp();
        GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
        return true;
    }
    public override String ToString()
    {
        

        return String.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
