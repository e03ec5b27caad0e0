/*
 * A consumable holding a captured monster's name. Using it spawns that monster on the first
 * unoccupied adjacent coordinate and makes it friendly.
 */
using System;
using UnityEngine;

/*
 * Responsible for: releasing a captured monster as a friendly ally on a free adjacent spot
 */

[Serializable]
public class Captured : Consumable {
    public string myFrenemy;
    public string description = "A captured capsule containing your ";
    public Captured(string itemName, int amount, Actor owner, string frenemy, int cost = 0) : base(itemName, amount, owner, cost){
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        myFrenemy = frenemy;
        sprite = "Captured";
        // Completes the description by appending the monster name to the fixed prefix.
        description += frenemy;
    }

    public override bool useItem(){
        GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
        // Coordinates are tried in the order getAdjacentCoords returns them, and the first empty
        // one is used.
        foreach (Coordinates c in owner.getAdjacentCoords(1)){
            Debug.Log(c.ToString());
            if (GameManager.ObjectEntityInSpot(c) == null){
                GameObject generated = GameManager.generateNewAIActor(myFrenemy, c.x, c.y);
                generated.GetComponent<AIEnemyController>().becomeFriendly();
                return true;
            }
        }
        // Returned when every adjacent spot is occupied and nothing was spawned.
        return false;
    }

    public override string ToString(){
        return $"{itemName}. Cost: {cost}. {description}";
    }
}
