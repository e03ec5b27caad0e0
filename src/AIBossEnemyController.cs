/*
 * Boss enemy that roars three times on spawn and ends the level when it dies, rather than only
 * dropping loot. It takes hits through the same multi-hit, crit and miss rules as ordinary
 * enemies. A player bump goes through actedUpon, then attackMultiple, then takeDamage, and every
 * damage path ends in checkDeath. The death path reads GameManager.currentLevel and topLevel to
 * grant a relic before it advances them, so the order of its steps matters.
 */
using UnityEngine;
using System;

public class AIBossEnemyController : AIEnemyController
{
    void Start()
    {
        base.Start();
        // Three roars spaced 0.25 s apart: one plays now and two are scheduled as coroutines on
        // this component.
        MusicSingleton.playSoundOnce("Roar");
        StartCoroutine(TimerUtil.DelaySeconds(
            () =>
            {
                MusicSingleton.playSoundOnce("Roar");
            }, .25f
            ));
        StartCoroutine(TimerUtil.DelaySeconds(
            () =>
            {
                MusicSingleton.playSoundOnce("Roar");
            }, .5f
            ));
    }
    public override void checkDeath(Actor a)
    {
        // Called after every hit, by either the player or an ally. Everything inside runs only
        // once health has reached zero or below.
        if (health <= 0)
        {
            MusicSingleton.playSoundOnce("PowerUp19_levelclear");
            GameObject particle = GameManager.inst("Particles/DeathParticles");
            particle.transform.position = transform.position;
            // Gold and its floating text go only to a player killer. An ally kill still ends the
            // level but awards no gold.
            if (a is PlayerController)
            {
                PlayerController p = (PlayerController)a;
                StartCoroutine(TimerUtil.DelaySeconds(
                () =>
                {
                    MusicSingleton.playSoundOnce("getmoney");
                }, .75f
                ));
                p.gold += gold;
                GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(p.transform.position, gold.ToString(), Color.yellow, 30, .03f, 1.5f);
            }
            
            GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
            GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
            if (drops.Length > 0)
            {
                var instantiableObj = GameManager.inst(drops[UnityEngine.Random.Range(0, drops.Length)]);
                // Integer Random.Range excludes its maximum, so the stack size is 1 to 2 ×
                // topLevel; with topLevel 3 it is 1 to 6.
                instantiableObj.GetComponent<Collectible>().i.amount = UnityEngine.Random.Range(1, 1 + 2 * GameManager.topLevel);
                GameManager.setInLocation(instantiableObj, GameManager.interactibleMap, c.x, c.y);
            }
            // A relic is granted only when the level just cleared is the highest reached, so
            // replaying an earlier level gives none. This must run before currentLevel is
            // incremented, because mainRelics is indexed by the level being cleared.
            if (GameManager.topLevel == GameManager.currentLevel)
            {
                Relic newRelic = new Relic(Relic.mainRelics[GameManager.currentLevel]);
                GameManager.player.GetComponent<PlayerController>().relics.Add(newRelic);
                newRelic.applyRelicBuff();

            }
            GameObject.Find("Canvas").GetComponent<UICanvasController>().showLevelComplete();
            // Moves on to the next level and raises topLevel to match when this was the highest
            // level; floors is then reset to -2.
            GameManager.currentLevel += 1;
            GameManager.topLevel = Mathf.Max(GameManager.topLevel, GameManager.currentLevel);
            GameManager.floors = -2;
        }
    }

    public void attackMultiple(int times, int damage, Actor a, UnityEngine.Events.UnityAction callback)
    {
        // Each call lands one hit and schedules the next call 0.1 s later with the count reduced
        // by one; callback runs once the count reaches zero. With times 3, hits land at 0, 0.1 and
        // 0.2 s and callback runs at 0.3 s. With times 0, callback runs at once and no hit lands.
        // Crit and miss are rolled separately for each hit inside takeDamage.
        if (times > 0)
        {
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
            // An unarmed player strikes once. Damage is the player's attack minus this boss's
            // defense, floored at 0, and is computed once for the whole sequence.
            int times = pc.weapon == null ? 1 : pc.weapon.attackTimes;
            int damage = Mathf.Max(0, pc.atk - def);

            attackMultiple(times, damage, pc,
                () =>
                {
                    // Durability drops by one per attack sequence, not per hit, and only after the
                    // last hit has landed.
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
        // Only friendly enemies hurt the boss, and they deal their raw attack with no defense
        // subtracted.
        if (a is AIEnemyController && !((AIEnemyController)a).isFoe)
        {
            takeDamage(a.atk, (AIEnemyController)a);
        }
    }

    /// <summary>
    /// Hit from an ally: the kill ends the area as the player's does.
    /// </summary>
    public void takeDamage(int damage, AIEnemyController ai)
    {
        health -= damage;
        GameObject damageText = GameManager.inst("FloatingText");
        damageText.GetComponent<FloatingText>().floatUp(transform.position, "-" + damage, Color.red, 30, .03f, 1.5f);
        checkDeath(ai);
    }

    public void takeDamage(int damage, PlayerController pc)
    {
        // Each point of positive accuracy gives a 5% crit chance, and each point of negative
        // accuracy the same chance to miss. acc 4 means 20% crit, acc -6 means 30% miss, and acc 0
        // means neither. A crit multiplies by 1.75 and truncates, so 10 becomes 17.
        bool crit = pc.acc > 0 && (pc.acc * 0.05f) > UnityEngine.Random.value;
        bool miss = pc.acc < 0 && (Mathf.Abs(pc.acc) * 0.05f) > UnityEngine.Random.value;
        if (crit){ damage = (int)(damage * 1.75f); }
        if (miss){ damage = 0; }
        health -= damage;
        GameObject damageText = GameManager.inst("FloatingText");
        damageText.GetComponent<FloatingText>().floatUp(transform.position, (!miss ? ((!crit ? "" : "Critical! ") + "-" + damage) : "Miss."), Color.red, 30, .03f, 1.5f);
        if (GetComponentInChildren<StatCanvas>() != null) { GetComponentInChildren<StatCanvas>().updateStatCanvas(); }
        GameManager.setEffectInLocation(pc.weapon == null ? "Effect_Slam" : pc.weapon.effectType, pc, c.x, c.y, Color.white);
        checkDeath(pc);
    }

    public override void act(UnityEngine.Events.UnityAction postAction)
    {
        // Each turn the boss steps toward the player or the nearest friendly enemy, whichever is
        // closer.
        moveLocal(towardPlayerMoveDirection().toVector2(), postAction);
    }
}
