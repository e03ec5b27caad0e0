/*
 * Consumable that restores part of its owner's health and refreshes the health displays.
 */
using UnityEngine;

[System.Serializable]
public class RecoverySalve : Consumable
{
    public string description = "Heals for 15% of maximum health.";

    public RecoverySalve(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.sprite = itemName;
    }

    public override bool useItem()
    {
        // At full health nothing happens and false is returned, so the caller can tell the salve
        // was not used.
        if(owner.health != owner.maxHealth)
        {
            MusicSingleton.playSoundOnce("SynthChime6_Heal");
            // Heals 15% of max health, at least 1, capped at max: with max 40 and health 30 the
            // result is 36; with max 5 it heals 1; with max 50 from 10, 17.5 truncates to 17.
            owner.health = (int) Mathf.Min(owner.maxHealth, owner.health + Mathf.Max(1, owner.maxHealth * 0.15f));
            GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
            var sc = owner.GetComponentInChildren<StatCanvas>();
            if(sc != null)
            {
                sc.updateStatCanvas();
            }
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
