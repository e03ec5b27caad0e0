/*
 * A consumable that, when used, closes the open menu, applies a buff named Critical Lens to its
 * owner and refreshes the top bar, reporting success every time.
 */
using UnityEngine;

[System.Serializable]
public class CriticalLens : Consumable
{
    public string description = "+10 ACC for 20 turns";

    public CriticalLens(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        sprite = itemName;
    }


    public override bool useItem() 
    {
        // Both UI calls look up an object named Canvas, which must carry these controller
        // components.
        GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
        Buff b = new Buff(true, 0, 0, 0, 10, 0, 0, 0, 20, 0, "Critical Lens", true);
        b.applyBuff(owner);
        GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
        return true;
    }

    public override string ToString()
    {
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
