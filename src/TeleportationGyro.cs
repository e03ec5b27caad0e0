/*
 * A consumable whose use closes the open menu through the Canvas object's UICanvasController, then
 * calls Weapon.Teleport and returns true.
 */
using UnityEngine;

[System.Serializable]
public class TeleportationGyro : Consumable
{
    public TeleportationGyro(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        description = "Teleport to a random open spot on the floor.";
    }

    public override bool useItem()
    {
        GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
        Weapon.Teleport();
        return true;
    }
}
