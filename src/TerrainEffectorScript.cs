using UnityEngine;

/// <summary>
/// On a monster: after it acts (GameManager.tick), the tile under it takes this effect.
/// </summary>
public class TerrainEffectorScript : MonoBehaviour
{
    public TerrainScript.terrainEffect effect;

    public void effectTerrain()
    {
        Coordinates c = GetComponent<Entity>().c;
        GameObject tile = GameManager.terrainMap[c.x, c.y];
        if (tile != null)
        {
            tile.GetComponent<TerrainScript>().changeTerrain(effect);
        }
    }
}
