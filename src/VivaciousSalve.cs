/*
 * Defines a consumable that heals its owner and applies a timed buff, then refreshes the top bar
 * and the owner's stat display.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class VivaciousSalve : Consumable
{
	public string description = "Heals for 15% and gives +2 Attack for 10 moves.";
    public VivaciousSalve(string itemName, int amount, Actor owner, int cost = 0):base(itemName, amount, owner, cost){
		this.itemName = itemName;
		this.amount = amount;
		this.cost = cost;
		sprite = itemName;
    }

    public override bool useItem()
    {
		// Heals 15% of max health, at least 1, capped at max: max 40 heals 6; max 5 heals 1.
		owner.health = (int)Mathf.Min(owner.maxHealth, owner.health + Mathf.Max(1, owner.maxHealth * 0.15f));
		Buff afterglow = new Buff(true, 0, 2, 0, 0, 0, 0, 0, 10, 0, "Vivacious Salve: Afterglow", true);
		afterglow.applyBuff(owner);
		GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
		StatCanvas sc = owner.GetComponentInChildren<StatCanvas>();
		if(sc != null){
			sc.updateStatCanvas();
		}
        // Use always succeeds, so the caller always removes one.
        return true;
    }

    public override string ToString()
    {
        // Only name and description appear, because {1} is absent from the format string.
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
