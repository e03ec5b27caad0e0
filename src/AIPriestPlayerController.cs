/*
 * An NPC that opens the blessing/curse dialog in blessing mode when the player interacts with it.
 * It wanders at random on about a third of its turns and removes itself from the entity map when
 * its health is gone.
 */
using UnityEngine;
using UnityEngine.Events;

public class AIPriestPlayerController : AIPlayerController
{
    public override void actedUpon(Actor a)
    {
        if (a is PlayerController)
        {
            // The heretic NPC calls the same init with false.
            GameObject.Find("Canvas").GetComponent<BlessingCurseUIController>().init(true, gameObject);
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
            "A blessing for a pittance.",
            "Priest Bless",
            "Just a travelling pries!",
            "The fate of the world depends on you. Let me help.",
            "I can give you a blessing of power and luck!"
        };
        // With int arguments, Random.Range never returns the array length, so every phrase index
        // is valid.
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
