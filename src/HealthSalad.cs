/*
 * Heals its owner by fifteen percent of maximum health, at least one point, and raises maximum
 * health by two. It always reports success, even at full health.
 */
using UnityEngine;

[System.Serializable]
public class HealthSalad : Consumable {
	public string description = "Heals for 15% of maximum health, and gives +2 Max HP.";
	
	public HealthSalad (string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost) {
		this.itemName = itemName;
		this.amount = amount;
		this.cost = cost;
		this.sprite = itemName;
	}
	
	public override bool useItem(){

		// The heal is capped against the maximum before the +2 is added.
		owner.health = (int)Mathf.Min(owner.maxHealth, (owner.health + Mathf.Max(1, owner.maxHealth * .15f)));
		// A player gets the bonus through baseMaxHP, and setStats recomputes the player's stats
		// from it. Other actors have maxHealth raised directly.
		if(owner is PlayerController){
			((PlayerController)owner).baseMaxHP += 2;
			((PlayerController)owner).setStats();
		} else {
			owner.maxHealth += 2;
		}
		MusicSingleton.playSoundOnce("SynthChime6_Heal");
		StatCanvas statCanvas = owner.GetComponentInChildren<StatCanvas>();
		if(statCanvas != null){
			statCanvas.updateStatCanvas();
		}

		return true;
	}
	
	public override string ToString()
	{
		return string.Format("{0}. {2}", this.itemName, "Cost: " + this.cost, description);
	}
}
