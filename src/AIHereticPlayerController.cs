/*
 * An NPC that opens the blessing/curse dialog with a false flag when the player interacts with it.
 * It wanders to a random neighbouring cell on about a third of its turns, and once its health
 * reaches zero it clears its own cell from the entity map.
 */
using UnityEngine;
using UnityEngine.Events;

public class AIHereticPlayerController : AIPlayerController
{
    public override void actedUpon(Actor a)
    {
        if (a is PlayerController)
        {
            // The priest NPC opens the same dialog but passes true here.
            GameObject.Find("Canvas").GetComponent<BlessingCurseUIController>().init(false, gameObject);
        }
    }

    public override void checkDeath(Actor attacker)
    {
        if (health <= 0)
        {
            GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
        }
    }

    public static string getPhrase()
    {
        string[] phrases = new string[]
        {
            "Your wildest dreams, with some unwanted side-effects",
            "Worship the Dieties of Darkness",
            "A gift and a curse, isn't that way they say?",
            "Say, feeling lucky?",
            "Let me \"help\" you, buddy."
        };
        // With int arguments, Random.Range excludes the upper bound, so the index stays within 0
        // to 4.
        return phrases[Random.Range(0, phrases.Length)];
    }

    public override void act(UnityAction postAction)
    {
        if (Random.value < 0.33f)
        {
            moveLocal(randomMoveDirectionNPC().toVector2(), postAction);
        }
    }
}
