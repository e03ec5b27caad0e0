/*
 * Base class for usable items, and the factory that turns an item name into the matching subclass.
 * generateConsumable maps a name to a case number and builds that item with amount 1, the given
 * cost and the player as owner. Any unknown or null name falls back to a Heal Salve. Subclasses
 * implement useItem and read owner to find who is affected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * Responsible for: Abstract class for different kinds of consumables with different effects.
 */

[Serializable]
public abstract class Consumable : Item {
    [NonSerialized]
    public Actor owner;
    //Generator
    public static Consumable generateConsumable(string name, int cost = 0){
        if (name != null){
            // The dictionary is rebuilt on every call; its capacity of 23 matches the 23 names,
            // and each value selects a case in the switch below.
            Dictionary<string, int> consumable = new Dictionary<string, int>(23) {
                {"Heal Salve", 0},
                {"Recovery Salve", 1},
                {"Fastidious Salve", 2},
                {"Health Salad", 3},
                {"Vivacious Salve", 4},
                {"New Potatoes", 5},{"Faerie Vigor", 6},
                {"Bouquet", 7},
                {"Charmer", 8},
                {"Were Steak", 9},
                {"Ale", 10},
                {"Hard Swill", 11},
                {"Capture Capsule", 12},
                {"Smoke Bomb", 13},
                {"Quake Can", 14},
                {"Tranqs", 15},
                {"Heal Pad", 16},
                {"Critical Lens", 17},
                {"Were Tartare", 18},
                {"Teleportation Gyro", 19},
                {"Hot Bomb", 20},
                {"Duraburst", 21},
                {"Airbomb", 22}
            };
            int value;
            // Matching is exact and case-sensitive: "heal salve" or a trailing space misses and
            // reaches the fallback.
            if(consumable.TryGetValue(name, out value)){
                switch(value) {
                    
                    case 0: return new HealSalve("Heal Salve", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 1: return new RecoverySalve("Recovery Salve", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 2: return new FastidiousSalve("Fastidious Salve", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 3: return new HealthSalad("Health Salad", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 4: return new VivaciousSalve("Vivacious Salve", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 5: return new NewPotatoes("New Potatoes", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 6: return new FaerieVigor("Faerie Vigor", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 7: return new Bouquet("Bouquet", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 8: return new Charmer("Charmer", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 9: return new WereSteak("Were Steak", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 10: return new Ale("Ale", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 11: return new HardSwill("Hard Swill", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 12: return new CaptureCapsule("Capture Capsule", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 13: return new SmokeBomb("Smoke Bomb", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 14: return new QuakeCan("Quake Can", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 15: return new Tranqs("Tranqs", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 16: return new HealPad("Heal Pad", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 17: return new CriticalLens("Critical Lens", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 18: return new WereTartare("Were Tartare", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 19: return new TeleportationGyro("Teleportation Gyro", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 20: return new HotBomb("Hot Bomb", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 21: return new Duraburst("Duraburst", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                    case 22: return new Airbomb("Airbomb", 1, GameManager.player.GetComponent<PlayerController>(), cost);
                }
            }
        }
        // Reached for a null name or any name not listed above, so an unknown item silently
        // becomes a Heal Salve.
        return new HealSalve("Heal Salve", 1, GameManager.player.GetComponent<PlayerController>(), cost);
        
    }

    //Add to its owner's status vars. 
    public abstract bool useItem();   

    /// <summary>
    /// string.Empty is passed up to Item, and the sprite is then set to the item name so each
    /// consumable's sprite is looked up by its name.
    /// </summary>
    public Consumable(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, cost, string.Empty){
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.owner = owner;
        this.sprite = itemName;
    }


    /// <summary>
    /// Copies share the same owner reference, and the sprite is reset from itemName rather than
    /// copied from the other item's sprite.
    /// </summary>
    public Consumable(Consumable other) : base(other){
        itemName = other.itemName;
        amount = other.amount;
        cost = other.cost;
        owner = other.owner;
        sprite = other.itemName;
    }


}
