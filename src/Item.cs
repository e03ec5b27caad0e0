using System;

/// <summary>
/// Anything that can sit in an inventory. sprite names the image under Sprites/ and falls back to
/// the item's name.
/// </summary>
[Serializable]
public class Item
{
    public string itemName;
    public int amount;
    public int cost;
    public string sprite;
    public string description = string.Empty;

    public Item(string itemName) : this(itemName, 1)
    {
    }

    public Item(string itemName, int amount) : this(itemName, amount, 0)
    {
    }

    public Item(string itemName, int amount, int cost) : this(itemName, amount, cost, itemName)
    {
    }

    public Item(string itemName, int amount, int cost, string sprite)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.sprite = string.IsNullOrEmpty(sprite) ? itemName : sprite;
    }

    public Item(Item other) : this(other.itemName, other.amount, other.cost, other.sprite)
    {
        description = other.description;
    }

    public override string ToString()
    {
        return string.IsNullOrEmpty(description) ? itemName : string.Format("{0}. {1}", itemName, description);
    }
}
