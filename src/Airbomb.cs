/*
 * A consumable that closes the menu and acts on every cell next to its owner. It puffs smoke on
 * each cell and pushes each enemy there one step away. Where the occupant is not an enemy, it
 * harvests any harvestable object in that cell at strength 100.
 */
using UnityEngine;

[System.Serializable]
public class Airbomb : Consumable
{
    public string description = "Blow back enemies that are right next to you!";

    public Airbomb(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        this.itemName = itemName;
        this.amount = amount;
        this.cost = cost;
        sprite = itemName;
    }

    public override bool useItem()
    {
        // The menu is closed before the effect runs.
        GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
        foreach (Coordinates spot in owner.getAdjacentCoords(1))
        {
            GameObject entity = GameManager.ObjectEntityInSpot(spot);
            // Owner minus spot: owner (3,3) and spot (4,3) give (-1,0), and negating it below
            // pushes the enemy by (1,0), away from the owner.
            Coordinates direction = owner.c.add(spot.multiplyBy(-1));
            GameManager.setEffectInLocation("Effect_Smoke", owner, spot.x, spot.y, Color.white);
            if (entity != null)
            {
                if (entity.GetComponent<AIEnemyController>() != null)
                {
                    // No follow-up action is needed after the push, so an empty callback is
                    // passed.
                    entity.GetComponent<AIEnemyController>().moveLocal(direction.multiplyBy(-1).toVector2(), () => { });
                }
                else if (GameManager.interactibleMap[spot.x, spot.y] != null && GameManager.interactibleMap[spot.x, spot.y].GetComponent<Harvestable>() != null)
                {
                    GameManager.interactibleMap[spot.x, spot.y].GetComponent<Harvestable>().harvest(100, owner);
                }
            }
        }
        return true;
    }

    public override string ToString()
    {
        // Only arguments 0 and 2 appear in the text, so cost is left out.
        return string.Format("{0}. {2}", itemName, "Cost: " + cost, description);
    }
}
