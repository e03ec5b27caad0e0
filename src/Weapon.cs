/*
 * Holds weapon stats plus two behaviours chosen from the item name: a visual effect type for
 * attacks and a ToolAbility that wraps one of the static actions below. Both constructors copy the
 * stat values and then call init. Init first sets the effect from lowercase substrings of the
 * name, then lets an exact, case-sensitive name match override it and pick the ability. The static
 * actions take no arguments and work entirely through GameManager's shared player object and its
 * entityMap, interactibleMap and terrainMap grids, so they only make sense while a dungeon floor
 * is loaded. ToString builds the inventory description and leaves out zero stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[Serializable]
public class Weapon : Item {
    /// <summary>
    /// Default effect, kept when neither the substring checks nor the switch in init assign another
    /// one, as for "Destruction Mace".
    /// </summary>
    public string effectType = "Effect_Slam";

    public int attack;
    public int defense;
    public int accuracy;
    public int durability;
    public int attackTimes;
    public ToolAbility toolAbility;

    //Teleporter:
    //Swaps places instantly with another random empty space on the dungeon floor...;
    public static UnityAction Teleport = delegate { 
        // Floats a label over the player, takes a target cell from getOpenSpot and moves the
        // player there.
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Teleport!", Color.cyan, 30,0.03f,1.5f);
        Coordinates c = GameManager.getOpenSpot();
        // e is read before setInLocation, so it holds the cell being left. That cell is cleared in
        // entityMap explicitly, and both the old and the new cell get a fairy effect.
        Coordinates e = GameManager.player.GetComponent<PlayerController>().c;
        GameManager.entityMap[e.x, e.y] = null;
        GameManager.setInLocation(GameManager.player, GameManager.entityMap, c.x, c.y);
        GameManager.setEffectInLocation("Effect_Fairy", GameManager.player.GetComponent<PlayerController>(), e.x, e.y, Color.white);
        GameManager.setEffectInLocation("Effect_Fairy", GameManager.player.GetComponent<PlayerController>(), c.x, c.y, Color.white);
    };

    //Augustia:
    //Acts upon everything in the adjacent spaces (range 3)...;
    public static UnityAction FairyAugustia = delegate {
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Augustia~!", Color.green, 30, 0.03f, 1.5f);
        PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        // Every cell from getAdjacentCoords(3) gets an effect. An enemy there is acted upon with
        // the player as the source. A harvestable is harvested with 100, but only when
        // ObjectEntityInSpot also reports an object at that cell and it is not an enemy.
        List<Coordinates> cList = pc.getAdjacentCoords(3);
        foreach(Coordinates c in cList) {
            GameManager.setEffectInLocation("Effect_Fairy", GameManager.player.GetComponent<PlayerController>(), c.x, c.y, Color.white);
            GameObject go = GameManager.ObjectEntityInSpot(c);
            if(go != null) {
                if(go.GetComponent<AIEnemyController>() != null) {
                    go.GetComponent<AIEnemyController>().actedUpon(pc);
                }
                else if(GameManager.interactibleMap[c.x, c.y] != null && GameManager.interactibleMap[c.x, c.y].GetComponent<Harvestable>() != null) {
                    GameManager.interactibleMap[c.x, c.y].GetComponent<Harvestable>().harvest(100, pc);
                }
            }
        }
    };

    public static UnityAction GaeanHealing = delegate {
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Gaean Healing!", Color.green, 30, 0.03f, 1.5f);
        // harvestAll runs before the new buff is applied. The terrain under the player is then
        // turned into healing terrain and triggered at once, and the top bar is redrawn last,
        // after those changes.
        Buff.harvestAll();
        Buff heal = new Buff(true, 0, 0, 0, 0, 50, 50, 10, 0, 3, "Gaean Healing",true);
        heal.applyBuff(GameManager.player.GetComponent<PlayerController>());
        Coordinates gp = GameManager.player.GetComponent<PlayerController>().c;
        GameManager.terrainMap[gp.x, gp.y].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.HEALS);
        GameManager.terrainMap[gp.x, gp.y].GetComponent<TerrainScript>().triggerEffect();
        GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
    };

    //Overburst:
    //The weapon deals 50 damage to HP to everyone in range 2...;
	public static UnityAction Overburst = delegate {
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Overbuuurst!", Color.red, 30, 0.03f, 1.5f);
        PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        // Unlike the adjacent-cell ability, this uses getRadiusCoords(2). Every cell gets an
        // explosion effect and a particle object placed on its terrain tile, whether or not
        // anything stands there. An enemy there takes 50 damage through takeDamage instead of
        // actedUpon.
        List<Coordinates> cList = pc.getRadiusCoords(2);
        foreach(Coordinates c in cList) {
            GameManager.setEffectInLocation("Effect_Explosion", GameManager.player.GetComponent<PlayerController>(), c.x, c.y, Color.white);
            GameObject go = GameManager.ObjectEntityInSpot(c);
            GameObject ep = GameManager.inst("Particles/ExplosionParticles");
            ep.transform.position = GameManager.terrainMap[c.x, c.y].transform.position;
            if(go != null) {
                if(go.GetComponent<AIEnemyController>() != null) {
                    go.GetComponent<AIEnemyController>().takeDamage(50, pc);
                }
                else if(GameManager.interactibleMap[c.x, c.y] != null && GameManager.interactibleMap[c.x, c.y].GetComponent<Harvestable>() != null) {
                    GameManager.interactibleMap[c.x, c.y].GetComponent<Harvestable>().harvest(100, pc);
                }
            }
        }
    };

    public static UnityAction FamiliarSummon = delegate {
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Come, my familiars!", Color.magenta, 30, 0.03f, 1.5f);
        PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        // Both actors are requested with the same arguments, built from the player's cell minus
        // one on each axis. generateNewAIActor may return null, and only actors that were actually
        // created are switched to friendly.
        GameObject a = GameManager.generateNewAIActor("Skeleton", pc.c.x - 1, pc.c.y -1, 3, 3);
        GameObject b = GameManager.generateNewAIActor("Will O Wisp", pc.c.x - 1, pc.c.y -1, 3, 3);
        if(a != null) {
            a.GetComponent<AIEnemyController>().becomeFriendly();
        }
        if(b != null) {
            b.GetComponent<AIEnemyController>().becomeFriendly();
        }
    };

    public static UnityAction ZuesStrike = delegate {
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Zuesstrike!!", Color.cyan, 30, 0.03f, 1.5f);
        PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        // Same cell walk as Overburst but with lightning effects, and enemies go through
        // actedUpon, so no fixed damage is dealt here.
        List<Coordinates> cList = pc.getRadiusCoords(2);
        foreach(Coordinates c in cList) {
            GameManager.setEffectInLocation("Effect_Lightning", GameManager.player.GetComponent<PlayerController>(), c.x, c.y, Color.white);
            GameObject go = GameManager.ObjectEntityInSpot(c);
            if(go != null) {
                if(go.GetComponent<AIEnemyController>() != null) {
                    go.GetComponent<AIEnemyController>().actedUpon(pc);
                }
                else if(GameManager.interactibleMap[c.x, c.y] != null && GameManager.interactibleMap[c.x, c.y].GetComponent<Harvestable>() != null) {
                    GameManager.interactibleMap[c.x, c.y].GetComponent<Harvestable>().harvest(100, pc);
                }
            }
        }
    };

    public static UnityAction Lariat = delegate {
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Lariat!", Color.cyan, 30, 0.03f, 1.5f);
        PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        // Radius 1 version of the same walk, using the slam effect.
        List<Coordinates> cList = pc.getRadiusCoords(1);
        foreach(Coordinates c in cList) {
            GameObject go = GameManager.ObjectEntityInSpot(c);
            GameManager.setEffectInLocation("Effect_Slam", GameManager.player.GetComponent<PlayerController>(), c.x, c.y, Color.white);
            if(go != null) {
                if(go.GetComponent<AIEnemyController>() != null) {
                    go.GetComponent<AIEnemyController>().actedUpon(pc);
                }
                else if(GameManager.interactibleMap[c.x, c.y] != null && GameManager.interactibleMap[c.x, c.y].GetComponent<Harvestable>() != null) {
                    GameManager.interactibleMap[c.x, c.y].GetComponent<Harvestable>().harvest(100, pc);
                }
            }
        }
    };

    /// <summary>
    /// Passes 0 and an empty string to the base constructor, then assigns the fields directly.
    /// sprite always takes the item name, and init must run last because it reads itemName.
    /// </summary>
    public Weapon(string itemName, int amount, string description, int cost, int attack, int defense, int accuracy, int durability, int attackTimes) : 
        base(itemName, amount, 0, string.Empty) {
        this.itemName = itemName;
        this.sprite = this.itemName;
        this.amount = amount;
        this.attack = attack;
        this.defense = defense;
        this.accuracy = accuracy;
        this.durability = durability;
        this.attackTimes = attackTimes;
        this.description = description;
        this.cost = cost;
        this.init();
    }

    /// <summary>
    /// Copies only the stat fields. effectType and toolAbility are rebuilt by init from the name
    /// rather than copied, so the copy gets its own new ToolAbility.
    /// </summary>
    public Weapon(Weapon other) : 
        base(other.itemName, other.amount, 0, string.Empty) {
        this.itemName = other.itemName;
        this.sprite = this.itemName;
        this.amount = other.amount;
        this.attack = other.attack;
        this.defense = other.defense;	
        this.accuracy = other.accuracy;
        this.durability = other.durability;
        this.attackTimes = other.attackTimes;
        this.description = other.description;
        this.cost = other.cost;
        this.init();
    }

    private void init() {
        // itemName must be non-null here. The two substring checks run in order, so a name
        // matching both lists, such as one containing "lance" and "axe", ends with Effect_Slash.
        string lowerName = itemName.ToLower();
        if(lowerName.Contains("rapier") || lowerName.Contains("poseident") || 
        lowerName.Contains("lance") || lowerName.Contains("polearm")) {
            effectType = "Effect_Stab";
        }
        if(lowerName.Contains("sword") || lowerName.Contains("dagger") || lowerName.Contains("machete") || lowerName.Contains("axe")) {
            effectType = "Effect_Slash";
        }
        // Compares the exact original name, unlike the lowercase checks above, and overrides their
        // result for some entries. "Lava Lance" first gets Effect_Stab from "lance", then
        // Effect_Explosion here, while "Shaman Machete" keeps Effect_Slash.
        switch(itemName) {
            case "Rogue Dagger": {
                toolAbility = new ToolAbility(Teleport, "Teleport", 20);
                break;
            }
            case "Gehenna Ball and Chain": {
                toolAbility = new ToolAbility(FamiliarSummon, "Summon Familiar", 50);
                effectType = "Effect_Explosion";
                break;
            }
            case "Faerie Sovereign Rapier": {
                toolAbility = new ToolAbility(FairyAugustia, "Fairy Augustia", 30);
                effectType = "Effect_Fairy";
                break;
            }
            case "Shaman Machete": {
                toolAbility = new ToolAbility(GaeanHealing, "Gaean Healing", 150);
                break;
            }
            // Gets the default ability like unlisted names, but still a fairy effect.
            case "Illusion Polearm": {
                toolAbility = new ToolAbility();
                effectType = "Effect_Fairy";
                break;
            }
            case "Lava Lance": {
                toolAbility = new ToolAbility(Overburst, "Overburst", 50);
                effectType = "Effect_Explosion";
                break;
            }
            case "Destruction Mace": {
                toolAbility = new ToolAbility(Lariat, "Lariat", 50);
                break;
            }
            case "Stormslake Axe": {
                toolAbility = new ToolAbility(ZuesStrike, "Zeus Strike", 40);
                effectType = "Effect_Lightning";
                break;
            }
            default: {
                toolAbility = new ToolAbility();
                break;
            }
        }
    }
    
    public override string ToString() {
        
        // Argument 6 is placed right after the attack text. For example, name "Sword", description
        // "Sharp", attack 5, defense 0, accuracy 0, durability 10 and attackTimes 2 give "Sword.
        // Sharp", a line break, then " 5 ATK ATK x2   10 Durability.". Empty parts still leave
        // their separating spaces.
        return string.Format("{0}. {1} {2}{6} {3} {4} {5} Durability.", itemName, description + "\n", 
        attack > 0 ? attack.ToString() + " ATK" : string.Empty, 
        defense > 0 ? defense.ToString() + " DEF" : string.Empty, accuracy > 0 ? accuracy.ToString() + " Accuracy" : string.Empty, 
        durability, attackTimes > 1 ? " ATK x" + attackTimes.ToString() : string.Empty);
    }
}
