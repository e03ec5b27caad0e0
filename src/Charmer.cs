/*
 * A consumable that grants a temporary buff of 50 harvest power lasting 50 turns.
 */
using System;
using UnityEngine;

/*
 * Responsible for: temporary harvest power boost of 50 for 50 turns
 */

[Serializable]
public class Charmer : Consumable {
    public string description = "Gain 50 Harvest Power for 50 moves.";
    public Charmer(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost){
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.sprite = itemName;
    }

    public override bool useItem(){
        // Temporary with turns 50 and no floors, so applyBuff only adds it to the owner's buffs
        // list, refreshes a player's stats and shows floating text.
        Buff harvestPowerBuff = new Buff(true, 0, 0, 0, 0, 0, 0, 50, 50, 0, "Charmer: Harvest Blessing");
        harvestPowerBuff.applyBuff(this.owner);
        GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
        return true;

    }

    public override string ToString(){
        return $"{itemName}. {description}";
    }
}
