/*
 * A boss that may alter the terrain on its last target cell when it attacks. Each turn it
 * sometimes summons anemones nearby, up to five times, and then moves toward the player.
 */
using UnityEngine;
using UnityEngine.Events;

public class AncientAxolotyl : AIBossEnemyController
{
    private int summonCap = 5;

    private void Start()
    {
        base.Start();
        // The two rolls are independent, so one hit can change the target tile to both effects, or
        // to neither.
        attackEffect = () =>
        {
            if (Random.value < 0.25f)
            {
                GameManager.terrainMap[lastTarget.x, lastTarget.y].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.MOVEDIR);
            }
            if (Random.value < 0.25f)
            {
                GameManager.terrainMap[lastTarget.x, lastTarget.y].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.POISON);
            }
        };
    }

    public override void act(UnityAction postAction)
    {
        // summonCap limits summons to five for the boss's lifetime.
        if (Random.value < 0.15f && summonCap > 0)
        {
            summonCap--;
            summonInProximity("Anemone", 2);
        }
        Vector2 direction = towardPlayerMoveDirection().toVector2();
        moveLocal(direction, postAction);
    }
}
