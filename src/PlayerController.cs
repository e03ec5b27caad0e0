/*
 * The player actor turns each pointer press and release into a one-cell direction, then either
 * hands it to the Dash skill or moves with endTurn as the follow-up. endTurn either leaves the
 * floor through an exit or passes the turn to GameManager.tick. manageTick counts cooldowns and
 * buffs down, and actedUpon applies enemy hits and wears armor. Equipment changes all go through
 * setStats, which adds weapon and armor bonuses. getPlayerSaveData and setPlayerData mirror each
 * other field by field, including GameManager's run counters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player: moves by swipe or tap, one turn per step or bump, with equipment, relics, a Dash
/// skill and a harvest level. Its lists exist from creation, because GameManager and the canvas
/// use them before this Start runs.
/// </summary>
public class PlayerController : Actor
{
    // Not serialized: the serializer would turn a null into an empty weapon or armor.
    [System.NonSerialized]
    public Weapon weapon;
    [System.NonSerialized]
    public Armor armor;
    public List<Relic> relics = new List<Relic>();
    public int maxInventory = 20;
    public int harvestLevel = 1;
    public int harvestXP = 0;
    public int maxHarvestXP = 10;

    public DashSkill mySkill;
    /// <summary>
    /// Screen position of the press, used only to measure a swipe; pointerDown records that the
    /// press was seen while the player could act.
    /// </summary>
    private Vector2 pointerStart;
    private bool pointerDown;

    public PlayerController()
    {
        buffs = new List<Buff>();
        inventory = new List<Item>();
        mySkill = new DashSkill(this);
    }

    /// <summary>
    /// Actor.Start empties the lists; what was set before (a loaded save, starting buffs) is kept.
    /// </summary>
    protected override void Start()
    {
        List<Buff> keptBuffs = buffs;
        List<Item> keptInventory = inventory;
        base.Start();
        buffs = keptBuffs;
        inventory = keptInventory;
        setStats();
        restartBreath();
    }

    void Update()
    {
        if (_moving)
        {
            // A press made during a move is dropped, so its release cannot trigger a second step
            // once the move ends.
            pointerDown = false;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            pointerStart = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            pointerDown = true;
        }
        // Only a press that began while the player could act counts, so closing a menu does not move it.
        if (!Input.GetMouseButtonUp(0) || !pointerDown)
        {
            return;
        }
        pointerDown = false;
        Vector2 delta;
        if (GameManager.movementModeTap)
        {
            // Offset in cells from the player to the tapped point; a tap on its own cell is ignored.
            Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Dividing by GameManager.size turns world units into cells. For example, with size 1
            // and the player at (2,3), a tap at (4.2,3.4) gives delta (2.2,0.4).
            delta = new Vector2(world.x / GameManager.size - c.x, world.y / GameManager.size - c.y);
            if (Mathf.Abs(delta.x) < .5f && Mathf.Abs(delta.y) < .5f)
            {
                return;
            }
        }
        else
        {
            delta = new Vector2(Input.mousePosition.x - pointerStart.x, Input.mousePosition.y - pointerStart.y);
            // Swipes shorter than 30 screen pixels are treated as no input.
            if (delta.magnitude < 30f)
            {
                return;
            }
        }
        // The larger axis wins and a tie goes vertical. Delta (2.2,0.4) becomes (1,0), and
        // (40,-40) becomes (0,-1).
        Coordinates direction = Mathf.Abs(delta.x) > Mathf.Abs(delta.y)
            ? new Coordinates(delta.x > 0 ? 1 : -1, 0)
            : new Coordinates(0, delta.y > 0 ? 1 : -1);
        if (mySkill.activated)
        {
            mySkill.skill(direction);
        }
        else
        {
            moveLocal(direction.toVector2(), endTurn);
        }
    }

    /// <summary>
    /// Standing on an exit ends the floor (a boss left floors at -2, so this one leads to the Inn
    /// Between); otherwise the world takes its turn.
    /// </summary>
    public void endTurn()
    {
        GameObject tile = GameManager.terrainMap[c.x, c.y];
        if (tile != null && tile.GetComponent<ExitTerrain>() != null)
        {
            // Keeps Update ignoring input while the next scene loads; reset clears the flag on the
            // new floor.
            _moving = true;
            GameManager.floors += 1;
            SceneManager.LoadScene("GameplayScene");
            return;
        }
        GameManager.tick(0);
    }

    /// <summary>
    /// End of every turn: cooldowns count down to 0, temporary buffs lose a turn.
    /// </summary>
    public void manageTick()
    {
        // Cooldowns stop at 0 and never go negative.
        if (mySkill.cooldown > 0)
        {
            mySkill.cooldown--;
        }
        if (weapon != null && weapon.toolAbility.cooldown > 0)
        {
            weapon.toolAbility.cooldown--;
        }
        checkBuffs(0, 1);
        updateBars();
    }

    /// <summary>
    /// Each scene's GameManager.Start: ready for the new floor.
    /// </summary>
    public void reset()
    {
        // Clears flags left by the last floor, such as _moving set by endTurn before the scene
        // load.
        _moving = false;
        _canInteractWithMap = true;
        checkBuffs(1, 0);
        restartBreath();
        // The floor's GameManager.Start gives the player its highlight; the last floor's goes.
        foreach (Transform child in transform)
        {
            if (child.name == "PlayerHighlight")
            {
                // Unity's Destroy takes effect at the end of the frame, so removing children
                // inside this loop does not disturb the enumeration.
                Destroy(child.gameObject);
            }
        }
    }

    private void restartBreath()
    {
        // Stops any tween still running on this object and restores startScale before the
        // breathing starts again.
        LeanTween.cancel(gameObject);
        transform.localScale = startScale;
        breathEffect();
    }

    public override void setStats()
    {
        // Each of atk, def and acc gets both the weapon and armor bonus on top of base.setStats. A
        // weapon with attack 3 plus armor with attack 1 adds 4 to atk.
        base.setStats();
        if (weapon != null)
        {
            atk += weapon.attack;
            def += weapon.defense;
            acc += weapon.accuracy;
        }
        if (armor != null)
        {
            atk += armor.attack;
            def += armor.defense;
            acc += armor.accuracy;
        }
    }

    public override void actedUpon(Actor a)
    {
        // Only active foe enemies deal damage; any other actor bumping the player has no effect.
        if (!(a is AIEnemyController) || !((AIEnemyController)a).isFoe || !gameObject.activeSelf)
        {
            return;
        }
        // Damage cannot go below zero. With atk 4 against def 6, the player takes 0, still sees
        // "-0", and the armor still loses durability.
        int damage = Mathf.Max(0, a.atk - def);
        health -= damage;
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(transform.position, "-" + damage, Color.red, 30, .03f, 1.5f);
        GameManager.setEffectInLocation(((AIEnemyController)a).effectType, a, c.x, c.y, Color.white);
        if (armor != null)
        {
            // Every hit costs armor one point of durability. At 0 the armor is removed and stats
            // are recomputed without it.
            armor.durability--;
            if (armor.durability <= 0)
            {
                GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(transform.position, armor.itemName + " broke!", Color.red, 30, .03f, 2f);
                armor = null;
                setStats();
            }
        }
        updateBars();
        checkDeath(a);
    }

    public override void checkDeath(Actor attacker)
    {
        // The activeSelf check lets only the first lethal hit open the game-over screen; once
        // deactivated, actedUpon also returns early.
        if (health <= 0 && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            GameObject.Find("Canvas").GetComponent<GameOverUIController>().init(gameObject);
        }
    }

    public void equipWeapon(Weapon w)
    {
        weapon = w;
        setStats();
    }

    public void equipArmor(Armor a)
    {
        armor = a;
        setStats();
    }

    public void destroyWeapon()
    {
        weapon = null;
        setStats();
        updateBars();
    }

    public void useToolAbility()
    {
        // The ability is used only if a weapon is held and its ability has a non-empty name.
        if (weapon != null && weapon.toolAbility.name.Length > 0)
        {
            weapon.toolAbility.useToolAbility();
            updateBars();
        }
    }

    public void checkHarvestLevelUp()
    {
        if (harvestXP < maxHarvestXP)
        {
            return;
        }
        // At the level cap, XP is held at maxHarvestXP instead of rolling over.
        if (harvestLevel >= GameManager.maxHarvestLevel)
        {
            harvestXP = maxHarvestXP;
            return;
        }
        harvestLevel++;
        harvestXP = 0;
        // The threshold grows by half each level, truncated to an integer: 10, then 15, then 22,
        // then 33.
        maxHarvestXP = (int)(maxHarvestXP * 1.5f);
        baseHarvestPower += 2;
        setStats();
        GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(transform.position, "Harvest Level " + harvestLevel + "!", Color.green, 30, .03f, 2f);
        updateBars();
    }

    private void updateBars()
    {
        // Only the displays that exist in the current scene are refreshed: the top nav on the
        // Canvas and the stat canvas under the player.
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null && canvas.GetComponent<TopNavUIController>() != null)
        {
            canvas.GetComponent<TopNavUIController>().updateTopNav();
        }
        StatCanvas statCanvas = GetComponentInChildren<StatCanvas>();
        if (statCanvas != null)
        {
            statCanvas.updateStatCanvas();
        }
    }

    public PlayerSaveData getPlayerSaveData()
    {
        PlayerSaveData psd = new PlayerSaveData();
        psd.name = gameObject.name;
        psd.saveId = GameManager.saveId;
        string n = psd.name;
        // The type comes from the object's name, checked in order Ranger, Templar, Dragoon. For
        // example, "Templar(Clone)" gives Templar, and a name matching none of them gives Knight.
        psd.myCharacterType = n.Contains("Ranger") ? "Ranger" : n.Contains("Templar") ? "Templar" : n.Contains("Dragoon") ? "Dragoon" : "Knight";
        psd.currentLevel = GameManager.currentLevel;
        psd.topLevel = GameManager.topLevel;
        psd.floors = GameManager.floors;
        psd.adviews = GameManager.adviews;
        psd.firstVisitToRestPoint = GameManager.firstVisitToRestPoint;
        psd.x = c.x;
        psd.y = c.y;
        psd.health = health;
        psd.maxHealth = maxHealth;
        psd.gold = gold;
        psd.baseAtk = baseAtk;
        psd.baseDef = baseDef;
        psd.baseAcc = baseAcc;
        psd.baseMaxHP = baseMaxHP;
        psd.baseHarvestPower = baseHarvestPower;
        psd.maxInventory = maxInventory;
        psd.harvestLevel = harvestLevel;
        psd.harvestXP = harvestXP;
        psd.maxHarvestXP = maxHarvestXP;
        psd.skillCooldown = mySkill.cooldown;
        // An empty slot is saved as null, which setPlayerData turns back into no weapon or armor.
        psd.weapon = weapon == null ? null : new PlayerSaveData.ItemData(weapon);
        psd.armor = armor == null ? null : new PlayerSaveData.ItemData(armor);
        psd.inventory = inventory.Select(i => new PlayerSaveData.ItemData(i)).ToList();
        psd.buffs = buffs.Select(b => new PlayerSaveData.BuffData(b)).ToList();
        psd.relics = relics.Select(r => new PlayerSaveData.RelicData(r)).ToList();
        return psd;
    }

    /// <summary>
    /// Runs in GameManager.Awake, before the level is built: restores the run, then the player,
    /// placed at its saved cell.
    /// </summary>
    public void setPlayerData(PlayerSaveData psd)
    {
        GameManager.currentLevel = psd.currentLevel;
        GameManager.topLevel = psd.topLevel;
        GameManager.floors = psd.floors;
        GameManager.adviews = psd.adviews;
        GameManager.firstVisitToRestPoint = psd.firstVisitToRestPoint;
        gold = psd.gold;
        baseAtk = psd.baseAtk;
        baseDef = psd.baseDef;
        baseAcc = psd.baseAcc;
        baseMaxHP = psd.baseMaxHP;
        baseHarvestPower = psd.baseHarvestPower;
        maxInventory = psd.maxInventory;
        harvestLevel = psd.harvestLevel;
        harvestXP = psd.harvestXP;
        maxHarvestXP = psd.maxHarvestXP;
        mySkill.cooldown = psd.skillCooldown;
        weapon = psd.weapon == null ? null : (Weapon)psd.weapon.toItem(this);
        armor = psd.armor == null ? null : (Armor)psd.armor.toItem(this);
        // The lists are replaced outright by new objects rebuilt from the save, with this player
        // as owner of the items.
        inventory = psd.inventory.Select(i => i.toItem(this)).ToList();
        buffs = psd.buffs.Select(b => b.toBuff()).ToList();
        relics = psd.relics.Select(r => r.toRelic()).ToList();
        health = psd.health;
        setStats();
        // If the saved cell is outside this floor's bounds, the player is placed at
        // GameManager.getOpenSpot instead.
        Coordinates at = GameManager.isInBounds(new Coordinates(psd.x, psd.y)) ? new Coordinates(psd.x, psd.y) : GameManager.getOpenSpot();
        GameManager.setInLocation(gameObject, GameManager.entityMap, at.x, at.y);
    }
}
