/*
 * Friendly non-combat NPC that wanders now and then and opens a yes/no menu with a random phrase
 * when the player bumps into it. Either answer removes it from the entity map. Accepting also
 * applies a temporary well-wishes buff and a heal to the player.
 */
using UnityEngine;

public class AIDamselPlayerController : AIPlayerController
{
    public override void actedUpon(Actor a)
    {
        if(a is PlayerController)
        {
            PlayerController pc = (PlayerController)a;
            // The menu receives the prompt, the accept and decline callbacks, and the two button
            // labels. The damsel stays on the map until one of the callbacks runs.
            MiscMenuUIController.init("Beautiful Damsel: " + getPhrase(),
                
                () => // Accept
                {
                    MusicSingleton.playSoundOnce("UI_Quirky1_PurchaseComplete");
                    GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
                    Buff wellBuffs = new Buff(
                        true,
                        0,
                        UnityEngine.Random.Range(0, 1),
                        UnityEngine.Random.Range(0, 1),
                        UnityEngine.Random.Range(0, 1),
                        0,
                        0,
                        UnityEngine.Random.Range(1, 3),
                        0,
                        5,
                        "Damsel: Well Wishes",
                        true
                        );
                    // The heal amount is the player's missing health at the moment of accepting;
                    // at 30 of 50 health it is 20.
                    Buff heal = new Buff(
                        false,
                        0,
                        0,
                        0,
                        0,
                        0,
                        pc.maxHealth - pc.health,
                        0,
                        0,
                        0,
                        "Buff",
                        true
                        );
                    // Both buffs are applied to the actor that bumped the damsel.
                    wellBuffs.applyBuff(a);
                    heal.applyBuff(a);


                },
                () => // Decline
                {
                    MusicSingleton.playSoundOnce("decline");
                    GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
                }, "Yes!", "No.", null, null, string.Empty);
        }
    }

    /// <summary>
    /// Dying only removes the damsel from the entity map: there is no gold, drop or effect.
    /// </summary>
    public override void checkDeath(Actor attacker)
    {
        if (health <= 0)
        {
            GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
        }
    }

    public static string getPhrase()
    {
        string[] arr = new string[]{"O daring adventurer, so dreamy you are! Here, take my love and support!",
        "My lovely adventurer, will you tell me about your travels?",
        "Oh my! You are more attractive up close my dear adventurer. Will you share a drink with me?",
        "For the sake of the world, please accept my hopes of your successful mission."};
        // Picks one of the four phrases with equal chance, because the integer Range excludes
        // arr.Length.
        return arr[UnityEngine.Random.Range(0, arr.Length)];
    }

    public override void act(UnityEngine.Events.UnityAction postAction)
    {
        // Moves on about a third of turns, using the NPC direction picker, which avoids exit
        // tiles.
        if (UnityEngine.Random.value < .33f)
        {
            moveLocal((randomMoveDirectionNPC()).toVector2(), postAction);
        }
    }
}
