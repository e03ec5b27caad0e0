/*
 * A consumable that applies a five-floor buff to its owner with randomly rolled stat changes, then
 * refreshes the top navigation bar.
 */
using UnityEngine;

[System.Serializable]
public class HardSwill : Consumable {

	public string description = "-3 to +5 Stat change for ATK, DEF, and ACC for 5 floors";
	
	public HardSwill (string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost) {
		this.itemName = itemName;
		this.amount = amount;
		this.cost = cost;
		this.sprite = itemName;
	}
	
	public override bool useItem(){
		// Integer Random.Range excludes its upper bound, so each of the five rolled values lands
		// in -3..5, independently of the others.
		Buff b = new Buff(true, 0, Random.Range(-3,6), Random.Range(-3,6), Random.Range(-3,6), Random.Range(-3,6), 0, Random.Range(-3,6), 0, 5, "Hard Swill: Hammered", true);
		b.applyBuff(owner);
		GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
		return true;
	}
	
	public override string ToString()
	{
		return string.Format("{0}. {2}", this.itemName, "Cost: " + this.cost, description);
	}
}
