/*
 * A consumable that trades health for a buff. Using it cuts the owner's health, applies a named
 * Buff, and redraws the top bar and any stat sheet under the owner; useItem always reports
 * success.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WereSteak : Consumable {
	
	public string description = "Lose 10% health to gain +5 ATK for 1 Floor.";

	public WereSteak(string itemName, int amount, Actor owner, int cost = 0) : 
    base(itemName, amount, owner, cost) {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.sprite = itemName;
    }

	public override bool useItem() {
        //Loses 10% max HP.
        owner.health = (int)Mathf.Max(1, owner.health - Mathf.Max(1, (owner.maxHealth * .1f)));
		Buff w = new Buff(true, 0, 5, 0, 0, 0, 0, 0, 0,1,"Were Steak: Rabies",true);
        w.applyBuff(owner);
        GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
        //Update the attack visual.
        StatCanvas StatSheet = this.owner.GetComponentInChildren<StatCanvas>();
        if(StatSheet != null) {
            StatSheet.updateStatCanvas();
        }
        return true;
    }
    
    public override string ToString() {
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
