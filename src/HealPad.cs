/*
 * Turns the terrain tile under its owner into a healing tile and triggers that tile's effect
 * immediately, always reporting the item as used.
 */
using UnityEngine;

[System.Serializable]
public class HealPad : Consumable {
	public string description = "Create a healing pad underneath you.";
	
	public HealPad (string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost) {
		this.itemName = itemName;
		this.amount = amount;
		this.cost = cost;
		this.sprite = itemName;
	}
	
	public override bool useItem(){
		Coordinates c = owner.c;
		// The tile is looked up in GameManager.terrainMap by the owner's grid coordinates, so the
		// owner must stand on a mapped cell.
		GameManager.terrainMap[c.x, c.y].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.HEALS);
		GameManager.terrainMap[c.x, c.y].GetComponent<TerrainScript>().triggerEffect();
		return true;
	}
	
	public override string ToString()
	{
		return string.Format("{0}. {2}", this.itemName, "Cost: " + this.cost, description);
	}
}
