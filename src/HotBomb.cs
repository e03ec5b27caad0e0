/*
 * Closes the canvas menu and then triggers Weapon.Overburst, always reporting the item as used.
 */
using UnityEngine;

[System.Serializable]
public class HotBomb : Consumable {
	public string description = "Good for one-time Explosion";
	
	public HotBomb (string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost) {
		this.itemName = itemName;
		this.amount = amount;
		this.cost = cost;
		this.sprite = itemName;
	}
	
	public override bool useItem(){
		GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
		// Overburst is called statically, with no owner or position passed in.
		Weapon.Overburst();
		return true;
	}
	
	public override string ToString()
	{
		return string.Format("{0}. {2}", this.itemName, "Cost: " + this.cost, description);
	}
}
