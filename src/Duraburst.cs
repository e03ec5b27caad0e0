/*
 * A consumable that adds 5 durability to the equipped weapon of a player owner, playing a chime
 * and refreshing the top bar.
 */
using UnityEngine;

[System.Serializable]
public class Duraburst : Consumable
{
    public string description = "Increase durability for your equipped weapon by +5.";

    public Duraburst(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        sprite = itemName;
    }


    public override bool useItem() 
    {
        // Returns false with no effect when the owner is not a PlayerController or has no weapon
        // equipped.
        if (owner is PlayerController && ((PlayerController)owner).weapon != null)
        {
            PlayerController p = (PlayerController)owner;
            MusicSingleton.playSoundOnce("SynthChime6_Heal");
            p.weapon.durability += 5;
            GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
