/*
 * A consumable that closes the menu, shakes the camera and works every cell from the owner's
 * getRadiusCoords(2). Each cell gets the slam effect, foes there take 25 damage, and harvestables
 * are harvested with power 100.
 */
using UnityEngine;

[System.Serializable]
public class QuakeCan : Consumable
{
    public QuakeCan(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        description = "Slam the ground: 25 damage to monsters within 2 cells, and harvests everything there.";
    }

    public override bool useItem()
    {
        GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
        iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.033f, 0.033f, 0), 0.5f);
        foreach (Coordinates spot in owner.getRadiusCoords(2))
        {
            GameManager.setEffectInLocation("Effect_Slam", owner, spot.x, spot.y, Color.white);
            GameObject go = GameManager.ObjectEntityInSpot(spot);
            if (go == null)
            {
                continue;
            }
            // Allies are spared.
            if (go.GetComponent<AIEnemyController>() != null)
            {
                if (go.GetComponent<AIEnemyController>().isFoe)
                {
                    // The damage is credited to the owner cast to PlayerController, a cast that
                    // throws for any other kind of actor.
                    go.GetComponent<AIEnemyController>().takeDamage(25, (PlayerController)owner);
                }
            }
            else if (GameManager.interactibleMap[spot.x, spot.y] != null && GameManager.interactibleMap[spot.x, spot.y].GetComponent<Harvestable>() != null)
            {
                // Harvesting is tried only where the object has no enemy controller, reading the
                // interactible map at the same cell.
                GameManager.interactibleMap[spot.x, spot.y].GetComponent<Harvestable>().harvest(100, owner);
            }
        }
        return true;
    }
}
