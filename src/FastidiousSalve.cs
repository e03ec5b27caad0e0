/*
 * A consumable that heals its owner by a quarter of maximum health, playing a chime and refreshing
 * the top bar and any stat canvas on the owner.
 */
using UnityEngine;

[System.Serializable]
public class FastidiousSalve : Consumable
{
    public string description = "Heals for 25% of maximum health.";

    public FastidiousSalve(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        sprite = itemName;
    }

    public override bool useItem() 
    {
        // At full health the item is refused and returns false, so it is not used up.
        if (owner.health != owner.maxHealth) {
            MusicSingleton.playSoundOnce("SynthChime6_Heal");
            // The heal is at least 1 point, capped at max and then truncated to int. Max 40 and
            // health 35 give min(40, 45) = 40, while max 2 and health 1 give 1 + 1 = 2.
            owner.health = (int)Mathf.Min(owner.maxHealth, owner.health + Mathf.Max(1, owner.maxHealth * 0.25f));
            GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
            StatCanvas sc = owner.GetComponentInChildren<StatCanvas>();
            if (sc != null) { sc.updateStatCanvas(); }
            return true;
        }
        return false;
    }
    public override string ToString()
    {
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
