/*
 * Holds a named bundle of stat bonuses and applies them to the player as a Buff, with a fixed
 * table of built-in relics.
 */
using UnityEngine;

[System.Serializable]
public class Relic
{
    public string relicName;
    public string description;
    public int atk;
    public int maxhealth;
    public int acc;
    public int def;
    public int harvestPower;
    public int gold;

    public Relic(Relic other)
    {
        atk = other.atk;
        relicName = other.relicName;
        def = other.def;
        acc = other.acc;
        maxhealth = other.maxhealth;
        harvestPower = other.harvestPower;
        gold = other.gold;
    }
    /// <summary>
    /// Arguments after the name run atk, maxhealth, acc, def, harvestPower, gold, which is the
    /// column order of mainRelics.
    /// </summary>
    public Relic(string name, int atk = 0, int maxhealth = 0, int acc = 0, int def = 0, int harvestPower = 0, int gold = 0)
    {
        this.atk = atk;
        this.relicName = name;
        this.def = def;
        this.acc = acc;
        this.maxhealth = maxhealth;
        this.harvestPower = harvestPower;
        this.gold = gold;
    }

    public void applyRelicBuff()
    {
        // Buff takes the same stats in another order: gold, atk, def, acc, maxhealth, then
        // harvestPower after a zero. description is set from the buff's text, so it is unset until
        // the relic has been applied.
        Buff b = new Buff(false, gold, atk, def, acc, maxhealth, 0, harvestPower, 0, 0, "Buff", true);
        description = b.ToString();
        b.applyBuff(GameManager.player.GetComponent<PlayerController>());
    }

    public static Relic[] mainRelics = new Relic[]
    {
        new Relic("Horse Relic", 0, 20, 0, 0, 0, 0),
        new Relic("Tiger Relic", 2, 0, 0, 0, 0, 0),
        new Relic("Goat Relic", 0, 0, 0, 0, 10, 0),
        new Relic("Rat Relic", 0, 0, 2, 0, 0, 0),
        new Relic("Pig Relic", 0, 0, 0, 4, 0, 0),
        new Relic("Rooster Relic", 1, 1, 1, 1, 5, 2500),
    };
}
