/*
 * A consumable that tries to capture a weakened enemy next to its owner. It closes the menu,
 * collects enemies on adjacent coordinates, and acts only when there is exactly one. A random roll
 * compared with a chance built from the enemy's health fraction and the owner's harvest power
 * decides the outcome. On success it adds a Captured item named after the monster to the player's
 * inventory and clears the monster's entity cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/*
 * Responsible for: capturing a single weakened monster standing next to the owner and turning it into a Captured item
 */

[Serializable]
public class CaptureCapsule : Consumable {
    public string description = "Capture a monster that has low health. Needs to be right next to you.";
    public CaptureCapsule(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost){
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        this.sprite = itemName;
    }

    public override bool useItem(){
        GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
        List<AIPlayerController> entities = new List<AIPlayerController>();
        // Looks one tile around the owner and keeps only entities that have an AIEnemyController;
        // obstacles and empty spots are ignored.
        foreach (Coordinates c in owner.getAdjacentCoords(1)){
            Debug.Log(c.ToString());
            GameObject g =  GameManager.ObjectEntityInSpot(c);
            if (g != null && g.GetComponent<AIEnemyController>() != null){
                entities.Add(g.GetComponent<AIEnemyController>());
            }
        }
        // Zero or two or more adjacent enemies means no attempt is made.
        if (entities.Count == 1){
            AIEnemyController curr = entities[0].GetComponent<AIEnemyController>();
            // The chance is the probability of failing. Lower health lowers it, and harvest power
            // above 8 divides it: 5 of 20 health with 16 harvest power gives 0.25 / 2 = 0.125, so
            // about 87.5% to capture. With harvest power of 8 or less the divisor stays at 1.
            float chance = ((float) curr.health/curr.maxHealth) * (1f/Mathf.Max(1,(owner.harvestPower * (1f / 8f))));
            if (curr is AIBossEnemyController){
                // Bosses are set to 0.9999, so a roll almost never beats it.
                chance = .9999f;
            }
            // Random.value is between 0 and 1, and the capture succeeds only when the roll is
            // above the chance.
            if (UnityEngine.Random.value > chance){
                GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(curr.gameObject.transform.position, "Captured " + curr.name + "!", Color.green, 30, .03f, 2.5f);
                PlayerController p = GameManager.player.GetComponent<PlayerController>();
                // The Captured item stores the monster's name so it can be spawned again later.
                p.addToInventory(new Captured($"Captured {curr.name}", 1, p, curr.name));
                
                // Clearing its entity cell also destroys the monster and takes it off the turn list.
                GameManager.removeInLocation(GameManager.entityMap, curr.c.x, curr.c.y);
                
                return true;
            } else {
                GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(curr.gameObject.transform.position, "Failed to capture " + curr.name + "...", Color.red, 30, .03f, 2.5f);
                // A failed roll still returns true, like a success; false is returned only when no
                // attempt was made.
                return true;
            }
        } else {
            Debug.Log("Didn't work." + entities.Count);
            GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(owner.gameObject.transform.position, "Did not work! Need Exactly one monster nearby.", Color.red, 30, .03f, 2.5f);
            return false;
        }
    }
    
    public override string ToString(){
        return $"{itemName}. {description}";
    }
}
