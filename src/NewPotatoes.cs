/*
 * A consumable that heals its owner by a fifth of maximum health, then refreshes the top bar and
 * the owner's stat display.
 */
using UnityEngine;

[System.Serializable]
public class NewPotatoes : Consumable
{
    public NewPotatoes(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        description = "Heals for 20% of maximum health.";
    }

    public override bool useItem()
    {
        // As with the salves, nothing is eaten at full health.
        if (owner.health >= owner.maxHealth)
        {
            return false;
        }
        MusicSingleton.playSoundOnce("SynthChime6_Heal");
        // Heals at least 1 point, drops the fraction and caps at maximum: max 47 and health 30
        // give 30 + 9.4, so 39; max 3 heals 1.
        owner.health = (int)Mathf.Min(owner.maxHealth, owner.health + Mathf.Max(1, owner.maxHealth * .2f));
        GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
        StatCanvas sc = owner.GetComponentInChildren<StatCanvas>();
        if (sc != null)
        {
            sc.updateStatCanvas();
        }
        return true;
    }
}
