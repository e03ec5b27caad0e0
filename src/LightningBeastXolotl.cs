/*
 * Boss whose attack effect may put a PARALZ or CALTROPS effect on the terrain at lastTarget, or
 * give itself a Stormsworn buff; stormEffect repeats the same odds.
 */
using UnityEngine;

public class LightningBeastXolotl : AIBossEnemyController {
    void Start() {
        base.Start();
        // base.Start runs before this is assigned. Each branch draws a fresh value, so the odds
        // chain: about 33% PARALZ, 22% CALTROPS, 15% buff and 30% nothing.
        attackEffect = () => {
            if (Random.value < 0.33f) {
                GameManager.terrainMap[lastTarget.x, lastTarget.y].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.PARALZ);
            } else if (Random.value < 0.33f) {
                GameManager.terrainMap[lastTarget.x, lastTarget.y].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.CALTROPS);
            } else if (Random.value < 0.33f) {
                Buff stormsworn = new Buff(true, 0, 0, 0, 10, 0, 0, 0, 10, 0, "Stormsworn", false);
                stormsworn.applyBuff(this);
            }
        };
    }
    void stormEffect() {
        if (Random.value < 0.33f) {
            GameManager.terrainMap[lastTarget.x, lastTarget.y].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.PARALZ);
        } else if (Random.value < 0.33f) {
            GameManager.terrainMap[lastTarget.x, lastTarget.y].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.CALTROPS);
        } else if (Random.value < 0.33f) {
            Buff stormsworn = new Buff(true, 0, 0, 0, 10, 0, 0, 0, 10, 0, "Stormsworn", false);
            stormsworn.applyBuff(this);
        }
    }
}
