/*
 * Armor adds five combat stats to Item's fields. The copy constructor passes every field through
 * the full one, and the base call sets the sprite to the item's name.
 */
using System;

/// <summary>
/// Wearable item; its stats are added to the wearer's by PlayerController.setStats.
/// </summary>
[Serializable]
public class Armor : Item
{
    public int attack;
    public int defense;
    public int accuracy;
    public int durability;
    public int attackTimes;

    public Armor(string itemName, int amount, string description, int cost, int attack, int defense, int accuracy, int durability, int attackTimes) :
        base(itemName, amount, cost, itemName)
    {
        this.description = description;
        this.attack = attack;
        this.defense = defense;
        this.accuracy = accuracy;
        this.durability = durability;
        this.attackTimes = attackTimes;
    }

    public Armor(Armor other) :
        this(other.itemName, other.amount, other.description, other.cost, other.attack, other.defense, other.accuracy, other.durability, other.attackTimes)
    {
    }

    public override string ToString()
    {
        // Zero stats print as empty text but keep their spaces, and durability always prints. With
        // attack 0, defense 3 and durability 10, the text after the newline is "  3 DEF  10
        // Durability.", and attackTimes is never shown.
        return string.Format("{0}. {1} {2} {3} {4} {5} Durability.", itemName, description + "\n",
        attack > 0 ? attack.ToString() + " ATK" : string.Empty,
        defense > 0 ? defense.ToString() + " DEF" : string.Empty,
        accuracy > 0 ? accuracy.ToString() + " Accuracy" : string.Empty, durability);
    }
}
