/*
 * Same flow as WereSteak, with a smaller health cost and a different Buff. Health drops, the buff
 * is applied to the owner, and the top bar and any child stat sheet are redrawn; useItem always
 * reports success.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WereTartare : Consumable {
	
	public string description = "Lose 3% HP, +1 ATK for 20 turns.";

	public WereTartare(string itemName, int amount, Actor owner, int cost = 0) : 
    base(itemName, amount, owner, cost) {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.sprite = itemName;
    }

	public override bool useItem() {
        //Loses 3% max HP.
        owner.health = (int)Mathf.Max(1, owner.health - Mathf.Max(1, (owner.maxHealth * .03f)));

		Buff tartare = new Buff(true, 0, 1, 0, 0, 0, 0, 0, 20,0,"Were Tartare: Power Boost",true);
        tartare.applyBuff(owner);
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
