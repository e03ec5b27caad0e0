/*
 * Abstract base for non-hostile NPCs: subclasses supply interaction and turn behaviour, and ones
 * flagged as moving start the breathing effect.
 */
using UnityEngine.Events;

public abstract class AIPlayerController : Actor
{
    public bool movingAI = true;
    public int rageCounter = 15;
    public string effectType = "Effect_Slam";

    public abstract override void actedUpon(Actor a);

    public abstract void act(UnityAction action);

    protected override void Start()
    {
        base.Start();
        if (movingAI)
        {
            breathEffect();
        }
    }
}
