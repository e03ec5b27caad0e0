using UnityEngine;

/// <summary>
/// A floor tile. Walls and water block. An effect (changeTerrain) tints the tile and acts on
/// whoever stands on it every turn (tickDown, from GameManager.tick) until its turns run out.
/// </summary>
public class TerrainScript : Entity
{
    public enum terrainEffect { MOVEDIR, POISON, HEALS, PARALZ, CALTROPS }

    public bool blocking;
    public Vector3 startPosition;

    private const int effectTurns = 5;
    private terrainEffect effect;
    private int turnsLeft;
    private Color baseColor;
    private Coordinates pushDirection;

    /// <summary>
    /// Grass and sand sway a little to each side of startPosition, for as long as the tile lives.
    /// </summary>
    public void shiftEffect()
    {
        Vector3 sway = new Vector3(GameManager.size * 0.04f, 0, 0);
        LeanTween.move(gameObject, startPosition + sway, 1.2f).setOnComplete(() =>
        {
            LeanTween.move(gameObject, startPosition - sway, 1.2f).setOnComplete(() => shiftEffect());
        });
    }

    /// <summary>
    /// A new effect replaces the current one and restarts its turns; the tile joins
    /// GameManager.effectiveTerrain once and keeps its own colour to restore at the end.
    /// </summary>
    public void changeTerrain(terrainEffect newEffect)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (!GameManager.effectiveTerrain.Contains(gameObject))
        {
            baseColor = sr.color;
            GameManager.effectiveTerrain.Add(gameObject);
        }
        effect = newEffect;
        turnsLeft = effectTurns;
        if (effect == terrainEffect.MOVEDIR)
        {
            pushDirection = directions[Random.Range(0, directions.Length)];
        }
        Color tint = effectColor(effect);
        tint.a = baseColor.a;
        sr.color = tint;
    }

    private static Color effectColor(terrainEffect e)
    {
        switch (e)
        {
            case terrainEffect.MOVEDIR: return new Color(0.3f, 0.6f, 1f);
            case terrainEffect.POISON: return new Color(0.7f, 0.2f, 0.9f);
            case terrainEffect.HEALS: return new Color(0.3f, 1f, 0.3f);
            case terrainEffect.PARALZ: return new Color(1f, 0.95f, 0.2f);
            default: return new Color(0.55f, 0.45f, 0.4f);
        }
    }

    /// <summary>
    /// Acts on the live actor standing on the tile, if any. A monster that lays this effect
    /// itself (TerrainEffectorScript) is not harmed by it.
    /// </summary>
    public void triggerEffect()
    {
        GameObject go = GameManager.entityMap[c.x, c.y];
        Actor a = go == null ? null : go.GetComponent<Actor>();
        if (turnsLeft <= 0 || a == null || !go.activeSelf || a.health <= 0 || a.buffs == null)
        {
            return;
        }
        TerrainEffectorScript maker = go.GetComponent<TerrainEffectorScript>();
        if (maker != null && maker.effect == effect)
        {
            return;
        }
        switch (effect)
        {
            case terrainEffect.HEALS:
                int heal = Mathf.Max(1, (int)(a.maxHealth * 0.1f));
                a.health = Mathf.Min(a.maxHealth, a.health + heal);
                MusicSingleton.playSoundOnce("SynthChime6_Heal");
                GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(a.transform.position, "+" + heal, Color.green, 30, .03f, 1.5f);
                refresh(a);
                break;
            case terrainEffect.POISON:
                hurt(a, Mathf.Max(1, (int)(a.maxHealth * 0.05f)), "Poison -", Color.magenta);
                break;
            case terrainEffect.CALTROPS:
                hurt(a, Mathf.Max(1, (int)(a.maxHealth * 0.1f)), "Caltrops -", Color.red);
                break;
            case terrainEffect.PARALZ:
                // Paralysis is a debuff (misses and weak hits) that does not stack.
                if (!a.buffs.Exists(b => b.name == "Paralyzed"))
                {
                    new Buff(true, 0, -3, 0, -10, 0, 0, 0, 3, 0, "Paralyzed", false).applyBuff(a);
                    refresh(a);
                }
                break;
            case terrainEffect.MOVEDIR:
                Coordinates dest = a.c.add(pushDirection);
                if (GameManager.isOpenSpot(dest))
                {
                    GameManager.entityMap[a.c.x, a.c.y] = null;
                    a.c = dest;
                    GameManager.entityMap[dest.x, dest.y] = go;
                    LeanTween.move(go, new Vector3(dest.x, dest.y, 0) * GameManager.size, 0.25f);
                }
                break;
        }
    }

    private void hurt(Actor a, int damage, string label, Color color)
    {
        a.health -= damage;
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(a.transform.position, label + damage, color, 30, .03f, 1.5f);
        refresh(a);
        // A kill by terrain counts as the player's.
        a.checkDeath(GameManager.player.GetComponent<PlayerController>());
    }

    private void refresh(Actor a)
    {
        StatCanvas sc = a.GetComponentInChildren<StatCanvas>();
        if (sc != null)
        {
            sc.updateStatCanvas();
        }
        if (a is PlayerController)
        {
            GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
        }
    }

    /// <summary>
    /// Once a turn: acts on whoever stands here, then counts down; at zero the tile gets its colour
    /// back. It stays listed, since GameManager.tick walks the list by index.
    /// </summary>
    public void tickDown()
    {
        if (turnsLeft <= 0)
        {
            return;
        }
        triggerEffect();
        turnsLeft--;
        if (turnsLeft <= 0)
        {
            GetComponent<SpriteRenderer>().color = baseColor;
        }
    }
}
