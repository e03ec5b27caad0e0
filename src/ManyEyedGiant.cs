/*
 * Boss that on each act may summon Orcs nearby, with 15% chance and at most three times, then
 * moves toward the player.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;


public class ManyEyedGiant : AIBossEnemyController {
    int summonCap = 3;
    public override void act(UnityAction postAction) {
        if (UnityEngine.Random.value < 0.15f && summonCap > 0) {
            summonInProximity("Orc", 2);
            summonCap--;
        }
        moveLocal(towardPlayerMoveDirection().toVector2(), postAction);
    }
}
