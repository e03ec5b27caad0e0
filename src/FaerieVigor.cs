/*
 * A consumable that heals its owner and applies a buff named Faerie Vigor: Enlightened, then
 * refreshes the top bar and any stat canvas under the owner.
 */
using UnityEngine;

[System.Serializable]
public class FaerieVigor : Consumable
{
    public string description = "Heals for 12% and gives +1 ATK, DEF, and ACC for 20 moves.";

    public FaerieVigor(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        sprite = itemName;
    }

    public override bool useItem() 
    {
        MusicSingleton.playSoundOnce("SynthChime6_Heal");
        // Heals 12% of max health, at least 1 point, capped at max and truncated: max 30 and
        // health 10 give 10 + 3.6, which becomes 13.
        owner.health = (int)Mathf.Min(owner.maxHealth, owner.health + Mathf.Max(1, owner.maxHealth * 0.12f));
        Buff b = new Buff(true, 0, 1, 1, 1, 0, 0, 0, 20, 0, "Faerie Vigor: Enlightened", true);
        b.applyBuff(owner);
        GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
        StatCanvas sc = owner.GetComponentInChildren<StatCanvas>();
        if (sc != null) { sc.updateStatCanvas(); }
        return true;
    }

    public override string ToString()
    {
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
