/*
 * Base behaviour for hostile and recruited enemies: damage from bumps by the player or other
 * enemies, gold and loot on death, and turn movement that depends on isFoe. A player bump runs
 * actedUpon, then attackMultiple, then takeDamage(PlayerController), then checkDeath. A hit from
 * another enemy takes a shorter path that handles death inline. becomeFriendly clears isFoe, which
 * changes both whom this enemy chases and how other actors treat it when choosing a path.
 */
using UnityEngine;
using System;

public class AIEnemyController : AIPlayerController
{
    /// <summary>
    /// True for hostiles. becomeFriendly sets it to false, turning the enemy into an ally that
    /// hunts foes.
    /// </summary>
    public bool isFoe = true;
    /// <summary>
    /// Prefab names, one picked at random on death. An empty string entry yields no drop, so empty
    /// entries add weight to the chance of getting nothing.
    /// </summary>
    public string[] drops;
    public string[] summons;
    public int level;
    void Start()
    {
        base.Start();
    }
    public void takeDamage(int damage, AIEnemyController ai)
    {
        health -= damage;
        GameObject damageText = GameManager.inst("FloatingText");
        damageText.GetComponent<FloatingText>().floatUp(transform.position, "-" + damage, Color.red, 30, .03f, 1.5f);
        // Death by another enemy skips checkDeath. Only the kill sound, map removal and a possible
        // drop happen: no gold, particles or stack size.
        if (health <= 0)
        {
            MusicSingleton.playSoundOnce("Space-Cannon_monsterkilled");
            GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
            if (drops.Length > 0)
            {
                string drop = drops[UnityEngine.Random.Range(0, drops.Length)];
                if (drop.Length > 0)
                {
                    GameManager.setInLocation(GameManager.inst(drop), GameManager.interactibleMap, c.x, c.y);
                }
            }
        }
    }

    public void becomeFriendly()
    {
        this.isFoe = false;
        // The highlight sprite is the only visual change, so a "Highlight" child and the
        // Sprites/friend_highlight resource must exist.
        transform.Find("Highlight").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/friend_highlight");
    }

    public void takeDamage(int damage, PlayerController pc)
    {
        // Same accuracy rules as the boss: 5% crit chance per positive point and 5% miss chance
        // per negative point. A crit scales damage by 1.75 and truncates.
        bool crit = pc.acc > 0 && (pc.acc * 0.05f) > UnityEngine.Random.value;
        bool miss = pc.acc < 0 && (Mathf.Abs(pc.acc) * 0.05f) > UnityEngine.Random.value;
        if (crit) { damage = (int)(damage * 1.75f); }
        if (miss) { damage = 0; }
        health -= damage;
        GameObject damageText = GameManager.inst("FloatingText");
        damageText.GetComponent<FloatingText>().floatUp(transform.position, (!miss ? ((!crit ? "" : "Critical! ")+"-" + damage) : "Miss."), Color.red, 30, .03f, 1.5f);
        if (GetComponentInChildren<StatCanvas>() != null) { GetComponentInChildren<StatCanvas>().updateStatCanvas(); }
        GameManager.setEffectInLocation(pc.weapon == null ? "Effect_Slam" : pc.weapon.effectType, pc, c.x, c.y, Color.white);
        checkDeath(pc);
    }

    public override void checkDeath(Actor attacker)
    {
        if (health <= 0)
        {
            StartCoroutine(TimerUtil.DelaySeconds(
                () =>
                {
                    MusicSingleton.playSoundOnce("getmoney");
                }, .75f
                ));
            GameObject particle = GameManager.inst("Particles/DeathParticles");
            particle.transform.position = transform.position;
            // Gold goes to whichever actor is passed in, player or ally. The top nav is refreshed
            // afterwards.
            attacker.gold += gold;
            GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(attacker.transform.position, gold.ToString(), Color.yellow, 30, .03f, 1.5f);
            GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
            GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
            if (drops.Length > 0)
            {
                string drop = drops[UnityEngine.Random.Range(0, drops.Length)];
                if (drop.Length > 0)
                {
                    var instantiableObj = GameManager.inst(drop);
                    // The drop stack is 1 to currentLevel, because integer Random.Range excludes
                    // its maximum; at level 4 it is 1 to 4.
                    instantiableObj.GetComponent<Collectible>().i.amount = UnityEngine.Random.Range(1, 1 + GameManager.currentLevel);
                    GameManager.setInLocation(instantiableObj, GameManager.interactibleMap, c.x, c.y);
                }
            }
        }
    }

    public void attackMultiple(int times, int damage, Actor a, UnityEngine.Events.UnityAction callback)
    {
        if (times > 0)
        {
            // One hit lands now, and the remaining hits are rescheduled at 0.1 s intervals with
            // the reduced count. callback runs once, after the final hit.
            times -= 1;

            takeDamage(damage, (PlayerController)a);
            StartCoroutine(TimerUtil.DelaySeconds(
                () =>
                {
                    attackMultiple(times, damage, a, callback);
                }, .1f
            ));
        }
        else
        {
            
            callback();
        }
    }

    public override void actedUpon(Actor a)
    {
        if (a is PlayerController)
        {
            PlayerController pc = (PlayerController)a;
            int times = pc.weapon == null ? 1 : pc.weapon.attackTimes;
            // Attack minus this enemy's defense, floored at 0, and the same value is used for
            // every hit in the sequence.
            int damage = Mathf.Max(0, pc.atk - def);

            attackMultiple(times, damage, pc,
                () =>
                {
                    // Weapon wear is one point per full attack sequence, applied after the last
                    // hit.
                    if (pc.weapon != null)
                    {
                        pc.weapon.durability--;
                        if (pc.weapon.durability <= 0)
                        {
                            pc.destroyWeapon();
                        }
                    }
                }
                );
        }
        // Any enemy that bumps this one, friend or foe, deals its raw attack.
        if (a is AIEnemyController)
        {
            takeDamage(a.atk, (AIEnemyController)a);
        }
        
    }

    public override void act(UnityEngine.Events.UnityAction postAction)
    {
        // Foes chase the player or the nearest ally; friends chase the nearest foe.
        moveLocal((isFoe ? towardPlayerMoveDirection() : towardEnemyMoveDirection()).toVector2(), postAction);
    }
}
