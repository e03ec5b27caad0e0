/*
 * Plain serializable records for one save slot and for the list of all slots. Each nested Data
 * class copies a game object's fields in its constructor and rebuilds one with toItem, toBuff or
 * toRelic. The parameterless constructors let XmlSerializer create them when reading, and SaveList
 * bundles the slots with the ad-free flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One save slot: the player's whole state and the run's, in plain fields for XmlSerializer.
/// Items, buffs and relics are kept as records and rebuilt with the game's own constructors.
/// </summary>
[Serializable]
public class PlayerSaveData
{
    [Serializable]
    public class SaveList
    {
        /// <summary>
        /// Starts empty, so a new SaveList can take slots at once.
        /// </summary>
        public List<PlayerSaveData> list = new List<PlayerSaveData>();
        public bool purchasedAdFree;
    }

    [Serializable]
    public class ItemData
    {
        public string type; // Item, Weapon, Armor, Consumable or Captured
        public string itemName;
        public string sprite;
        public string description;
        public string frenemy;
        public int amount, cost, attack, defense, accuracy, durability, attackTimes, cooldown;

        public ItemData()
        {
        }

        public ItemData(Item i)
        {
            // The tests run in order and the first match names the record; toItem switches on the
            // same strings.
            type = i is Weapon ? "Weapon" : i is Armor ? "Armor" : i is Captured ? "Captured" : i is Consumable ? "Consumable" : "Item";
            itemName = i.itemName;
            sprite = i.sprite;
            description = i.description;
            amount = i.amount;
            cost = i.cost;
            if (i is Weapon)
            {
                Weapon w = (Weapon)i;
                attack = w.attack; defense = w.defense; accuracy = w.accuracy;
                durability = w.durability; attackTimes = w.attackTimes;
                // Only the cooldown of the weapon's ability is kept; toItem writes it back after
                // building the weapon.
                cooldown = w.toolAbility.cooldown;
            }
            if (i is Armor)
            {
                Armor a = (Armor)i;
                attack = a.attack; defense = a.defense; accuracy = a.accuracy;
                durability = a.durability; attackTimes = a.attackTimes;
            }
            if (i is Captured)
            {
                frenemy = ((Captured)i).myFrenemy;
            }
        }

        public Item toItem(Actor owner)
        {
            switch (type)
            {
                case "Weapon":
                    Weapon w = new Weapon(itemName, amount, description, cost, attack, defense, accuracy, durability, attackTimes);
                    w.toolAbility.cooldown = cooldown;
                    return w;
                case "Armor":
                    return new Armor(itemName, amount, description, cost, attack, defense, accuracy, durability, attackTimes);
                case "Captured":
                    return new Captured(itemName, amount, owner, frenemy, cost);
                case "Consumable":
                    // Consumables are rebuilt by name through generateConsumable, so the saved
                    // description and sprite are not used; amount and owner are set afterwards.
                    Consumable c = Consumable.generateConsumable(itemName, cost);
                    c.amount = amount;
                    c.owner = owner;
                    return c;
            }
            // Item, an unknown type and a missing type all end here as a plain Item. The saved
            // sprite and description are then put back over what the constructor chose.
            Item i = new Item(itemName, amount, cost);
            i.sprite = sprite;
            i.description = description;
            return i;
        }
    }

    [Serializable]
    public class BuffData
    {
        public string name;
        public bool isTemporary, isGood;
        public int turns, floors, gold, attack, defense, accuracy, maxhealth, health, harvestPower;

        public BuffData()
        {
        }

        public BuffData(Buff b)
        {
            name = b.name; isTemporary = b.isTemporary; isGood = b.isGood;
            turns = b.turns; floors = b.floors; gold = b.gold;
            attack = b.attack; defense = b.defense; accuracy = b.accuracy;
            maxhealth = b.maxhealth; health = b.health; harvestPower = b.harvestPower;
        }

        public Buff toBuff()
        {
            // Arguments follow Buff's constructor order, not the field order: gold comes before
            // attack, turns and floors come after harvestPower, and name and isGood come last.
            return new Buff(isTemporary, gold, attack, defense, accuracy, maxhealth, health, harvestPower, turns, floors, name, isGood);
        }
    }

    [Serializable]
    public class RelicData
    {
        public string relicName, description;
        public int atk, maxhealth, acc, def, harvestPower, gold;

        public RelicData()
        {
        }

        public RelicData(Relic r)
        {
            relicName = r.relicName; description = r.description;
            atk = r.atk; maxhealth = r.maxhealth; acc = r.acc; def = r.def;
            harvestPower = r.harvestPower; gold = r.gold;
        }

        public Relic toRelic()
        {
            // The description is set separately because the constructor does not take it.
            Relic r = new Relic(relicName, atk, maxhealth, acc, def, harvestPower, gold);
            r.description = description;
            return r;
        }
    }

    public string name;
    public string saveId;
    public string myCharacterType;

    // The run.
    public int currentLevel, topLevel, floors, adviews;
    public bool firstVisitToRestPoint;

    // The player.
    public int x, y;
    public int health, maxHealth, gold;
    public int baseAtk, baseDef, baseAcc, baseMaxHP, baseHarvestPower;
    public int maxInventory, harvestLevel, harvestXP, maxHarvestXP;
    public int skillCooldown;
    public ItemData weapon;
    public ItemData armor;
    public List<ItemData> inventory = new List<ItemData>();
    public List<BuffData> buffs = new List<BuffData>();
    public List<RelicData> relics = new List<RelicData>();

    public override string ToString()
    {
        string[] areas = LevelGenerator.levelNameProper;
        // A floors value of -1 marks the Inn Between. Otherwise currentLevel is clamped into the
        // name table, so a level past its end shows the last name.
        string area = floors == -1 ? "Inn Between" : areas[Mathf.Clamp(currentLevel, 0, areas.Length - 1)];
        // Floors count from 0 but print from 1: floors 2 shows ", Floor 3", and the Inn Between
        // gets no floor.
        return string.Format("{0}\n{1}{2}\nGold: {3}\nHealth: {4}/{5}", myCharacterType, area,
            floors >= 0 ? ", Floor " + (floors + 1) : string.Empty, gold, health, maxHealth);
    }
}
