/*
 * Heals its owner by eight percent of maximum health, at least one point, then refreshes the top
 * bar and any stat canvas the owner has.
 */
using UnityEngine;

[System.Serializable]
public class HealSalve : Consumable {
	public string description = "Heals for 8% of maximum health.";
	
	public HealSalve (string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost) {
		this.itemName = itemName;
		this.amount = amount;
		this.cost = cost;
		this.sprite = itemName;
	}
	
	public override bool useItem(){
		// At full health nothing happens and false reports the item as not used.
		if(owner.health != owner.maxHealth){
			MusicSingleton.playSoundOnce("SynthChime6_Heal");
			// For example, maxHealth 50 heals 4, and maxHealth 10 gives 0.8, which is raised to 1.
			// The sum is capped at maxHealth, then truncated to int.
			owner.health = (int)Mathf.Min(owner.maxHealth, (owner.health + Mathf.Max(1, owner.maxHealth * .08f)));
			GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
			StatCanvas statCanvas = owner.GetComponentInChildren<StatCanvas>();
			if(statCanvas != null){
				statCanvas.updateStatCanvas();
			}
			return true;
		}
		return false;
	}
	
	public override string ToString()
	{
		return string.Format("{0}. {2}", this.itemName, "Cost: " + this.cost, description);
	}
}
