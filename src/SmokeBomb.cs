using UnityEngine;

[System.Serializable]
public class SmokeBomb : Consumable
{
    public SmokeBomb(string itemName, int amount, Actor owner, int cost = 0) : base(itemName, amount, owner, cost)
    {
        description = "Smoke the cells around you: monsters caught in it are paralyzed (-3 ATK, -10 ACC).";
    }

    /// <summary>
    /// Smoke on every cell around the owner; where a foe stands, the smoke stays as paralysis
    /// terrain and acts on it at once.
    /// </summary>
    public override bool useItem()
    {
        GameObject.Find("Canvas").GetComponent<UICanvasController>().CloseMenu();
        foreach (Coordinates spot in owner.getRadiusCoords(1))
        {
            GameManager.setEffectInLocation("Effect_Smoke", owner, spot.x, spot.y, Color.white);
            GameObject go = GameManager.entityMap[spot.x, spot.y];
            if (go != null && go.GetComponent<AIEnemyController>() != null && go.GetComponent<AIEnemyController>().isFoe)
            {
                TerrainScript tile = GameManager.terrainMap[spot.x, spot.y].GetComponent<TerrainScript>();
                tile.changeTerrain(TerrainScript.terrainEffect.PARALZ);
                tile.triggerEffect();
            }
        }
        return true;
    }
}
