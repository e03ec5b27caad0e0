/*
 * A consumable that applies a three-floor buff of small random stat changes to its owner and
 * refreshes the top bar to show them.
 */
using UnityEngine;

[System.Serializable]
public class Ale : Consumable
{
    public string description = "-1 to +1 Stat change for ATK, DEF, and ACC for 3 floors";

    public Ale(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        sprite = itemName;
    }

    public override bool useItem()
    {
        // Each int Random.Range(-1, 2) gives -1, 0 or 1, so every randomised stat moves by at most
        // one.
        Buff buff = new Buff(true, 0, Random.Range(-1, 2), Random.Range(-1, 2), Random.Range(-1, 2), Random.Range(-1, 2), 0, Random.Range(-1, 2), 0, 3, "Ale: Buzzed", true);
        buff.applyBuff(owner);
        // The top bar is redrawn after the buff so the new stats show.
        GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
        return true;
    }

    public override string ToString()
    {
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
