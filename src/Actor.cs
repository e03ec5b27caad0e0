/*
 * Shared base for everything that moves on the grid: buff-aware stat bookkeeping, grid steps with
 * tweened animation and bump interaction, direction choosers for AI, and an item inventory.
 * Subclasses pick a direction with one of the move-direction helpers and pass it to moveLocal.
 * moveLocal goes through moveGlobal, which updates GameManager.entityMap and then either steps or
 * bumps the occupant through its actedUpon. setStats rebuilds the effective stats from the base
 * fields plus the buffs list, so checkBuffs or setStats must run after buffs change. The buffs and
 * inventory lists are created in Start and are null before it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class Actor : ObjectEntity
{

    /// <summary>
    /// Set while a step or bump tween plays; moveGlobal ignores requests until the final tween
    /// clears it.
    /// </summary>
    public bool _moving = false;
    /// <summary>
    /// When true, moving into a cell that is not open becomes a bump that calls the occupant's
    /// actedUpon.
    /// </summary>
    public bool _canInteractWithMap = false;
    /// <summary>
    /// Seconds for a full step; the bounce and turn tweens use half and a third of it.
    /// </summary>
    protected float speed = .25f;
    protected float defaultSpeed = .25f;
    protected float fastSpeed = .175f;
    /// <summary>
    /// Seconds for each half of the breathing cycle. setStats switches it to fastBreathPace when
    /// health is below half.
    /// </summary>
    protected float breathPace = 1f;
    protected float baseBreathPace = 1f;
    protected float fastBreathPace = .33f;
    /// <summary>
    /// Scale captured in Awake. The breathing and bounce tweens scale relative to it and return to
    /// it.
    /// </summary>
    protected Vector3 startScale;
    public int harvestPower = 1;
    public int health;
    public int maxHealth;
    public List<Buff> buffs;
    public int atk;
    public int def;
    public int acc;
    public int gold;

    /// <summary>
    /// Unbuffed values that setStats starts from. Awake raises each one to at least its effective
    /// counterpart.
    /// </summary>
    public int baseAtk;
    public int baseDef;
    public int baseAcc;
    public int baseMaxHP;
    public int baseHarvestPower;

    /// <summary>
    /// Cell of the last bump, recorded by moveGlobal.
    /// </summary>
    public Coordinates lastTarget = Coordinates.zero;

    /// <summary>
    /// Horizontal facing: 1 faces right (rotation 0), and any other value faces left (rotation
    /// 180).
    /// </summary>
    protected int lastDirection = 1;

    public List<Item> inventory;

    /// <summary>
    /// Handle of the breathing tween that is currently playing.
    /// </summary>
    private LTDescr currentBreath;

    void Awake()
    {
        startScale = transform.localScale;
        // Either field can seed the stats: atk 5 with baseAtk 0 gives baseAtk 5, so the effective
        // value survives the first setStats.
        baseAtk = Mathf.Max(baseAtk, atk);
        baseDef = Mathf.Max(baseDef, def);
        baseAcc = Mathf.Max(baseAcc, acc);
        baseMaxHP = Mathf.Max(baseMaxHP, maxHealth);
        baseHarvestPower = Mathf.Max(baseHarvestPower, harvestPower);
    }

    protected override void Start()
    {
        base.Start();
        buffs = new List<Buff>();
        inventory = new List<Item>();
    }

    protected void breathEffect()
    {

        // Endless loop: scale up over breathPace with an ease-in, scale back with an ease-out,
        // then recurse. breathPace is read on each half, so a change from setStats shows on the
        // next half-cycle. LeanTween.cancel in moveGlobal stops the loop, and it is restarted
        // after each move.
        currentBreath = LeanTween.scale(gameObject, new Vector3(startScale.x + .04f, startScale.y + .125f, startScale.z), breathPace).setEaseInCirc().setOnComplete(() =>
        {
            currentBreath = LeanTween.scale(gameObject, startScale, breathPace).setEaseOutCirc().setOnComplete(() =>
            {
                breathEffect();
            });
        });
    }

    public void checkBuffs(int changeFloor=0, int changeTurn=0)
    {
        // Iterating a copy lets expired buffs be removed from buffs inside the loop.
        List<Buff> tempBuffs = new List<Buff>(buffs);
        foreach (Buff b in tempBuffs)
        {
            b.updateTemporaryBuff(changeFloor, changeTurn);
            // A buff expires only when both its floor counter and its turn counter are used up.
            if (b.floors <= 0 && b.turns <= 0)
            {
                buffs.Remove(b);
            }
        }
        setStats();
    }

    /// <summary>
    /// Starts from the base values and adds every buff's bonuses, so repeated calls never stack
    /// bonuses.
    /// </summary>
    public virtual void setStats()
    {
        this.atk = baseAtk;
        this.def = baseDef;
        this.acc = baseAcc;
        this.harvestPower = baseHarvestPower;
        this.maxHealth = baseMaxHP;

        foreach (Buff b in this.buffs)
        {
            this.atk += b.attack;
            this.def += b.defense;
            this.acc += b.accuracy;
            this.maxHealth += b.maxhealth;
            this.harvestPower += b.harvestPower;
        }
        // Half of maxHealth is computed as a float: with maxHealth 50, health 24 breathes fast and
        // 25 does not.
        breathPace = (health < (maxHealth / 2f)) ? fastBreathPace : baseBreathPace; // Speed up breathing when health is low
        // Health is only capped, never raised, so losing a max-health buff trims current health.
        this.health = Mathf.Min(maxHealth, this.health);
        
    }

    public void summonInProximity(string entityName, int diameter = 2)
    {
        // Passes the origin offset by half the diameter and uses the diameter for both extents.
        // Integer division means diameter 3 at (10,10) gives origin (9,9).
        GameManager.generateNewAIActor(
            entityName,
            (c.x - diameter / 2),
            (c.y - diameter / 2),
            diameter,
            diameter
        );
    }

    public Coordinates randomMoveDirectionNPC()
    {
        Coordinates newDir = new Coordinates(-1, -1);
        int directionIndex = 0;
        int counter = 0;
        // Makes up to 20 random tries for an open cell that is not an exit. If all of them fail,
        // the last direction tried is returned even though its cell is not open.
        do
        {
            counter++;
            directionIndex = UnityEngine.Random.Range(0, 4);
            newDir = c.add(directions[directionIndex]);
            if (GameManager.isOpenSpot(newDir) && GameManager.terrainMap[newDir.x, newDir.y].GetComponent<ExitTerrain>() == null)
            {
                break;
            }
        } while (counter < 20);
        return directions[directionIndex];
    }

    public Coordinates randomMoveDirection()
    {
        Coordinates newDir = new Coordinates(-1, -1);
        int directionIndex = 0;
        int counter = 0;
        // Same as randomMoveDirectionNPC, but exits are allowed. After 20 misses the last
        // direction tried is returned.
        do
        {
            counter++;
            directionIndex = UnityEngine.Random.Range(0, 4);
            newDir = c.add(directions[directionIndex]);
        } while (!GameManager.isOpenSpot(newDir) && counter < 20);
        return directions[directionIndex];
       
    }

    public Coordinates moveCoordinatesByDestination<T>(Coordinates destination) where T : Component
    {
        // The offset is divided by its Manhattan length and rounded away from zero. Offset (3,1)
        // becomes (0.75,0.25), then (1,0). Offset (2,2) becomes (0.5,0.5), then the diagonal
        // (1,1).
        Vector2 dirVector = new Vector2(destination.x - c.x, destination.y - c.y);
        float length = Mathf.Abs(dirVector.x) + Mathf.Abs(dirVector.y);
        dirVector.x = dirVector.x / length; dirVector.y = dirVector.y / length;
        Coordinates direction = new Coordinates(Convert.ToInt32(Math.Round(dirVector.x, MidpointRounding.AwayFromZero)), Convert.ToInt32(Math.Round(dirVector.y, MidpointRounding.AwayFromZero)));

        // Diagonals are reduced to one axis. Vertical is preferred if no entity stands there, then
        // horizontal if that cell is free, otherwise one is picked at random. Only entities are
        // checked here, not terrain.
        if (Mathf.Abs(direction.x) + Mathf.Abs(direction.y) == 2)
        {
            
            GameObject yAssessment = GameManager.ObjectEntityInSpot(c.add(new Coordinates(0, direction.y)));
            GameObject xAssessment = GameManager.ObjectEntityInSpot(c.add(new Coordinates(direction.x, 0)));
            if (yAssessment == null)
            {
                direction.x = 0;
            }
            else if (xAssessment == null)
            {
                direction.y = 0;
            }
            else
            {
                if (UnityEngine.Random.value > .5f)
                {
                    direction.x = 0;
                }
                else
                {
                    direction.y = 0;
                }
            }

        }

        Coordinates moveTest = c.add(direction);
        GameObject maybeActor = GameManager.ObjectEntityInSpot(moveTest);
        // Falls back to a random step when the chosen cell's terrain blocks or the cell holds a T.
        // When T is AIEnemyController only foes count, so a non-foe occupant is stepped into, and
        // moveGlobal turns that into a bump.
        if (GameManager.terrainMap[moveTest.x, moveTest.y].GetComponent<TerrainScript>().blocking || (maybeActor != null && maybeActor.GetComponent<T>() != null && (!typeof(AIEnemyController).IsAssignableFrom(typeof(T)) || maybeActor.GetComponent<AIEnemyController>().isFoe)))
        {
            return randomMoveDirection();
        }
        return direction;
    }

    public Coordinates towardEnemyMoveDirection()
    {
        // With no entities there is nothing to chase.
        if (GameManager.entityList.Count < 1)
        {
            return randomMoveDirection();
        }

        float minDist = float.MaxValue;
        GameObject target = null;
        foreach (GameObject entity in GameManager.entityList)
        {
            if (entity.GetComponent<AIEnemyController>() != null && entity.GetComponent<AIEnemyController>().isFoe)
            {
                float dist = c.distance(entity.GetComponent<AIEnemyController>().c);
                if (minDist > dist)
                {
                    target = entity;
                    minDist = dist;
                }
            }
        }
        // Targets the nearest foe. Passing PlayerController as T means only the player forces the
        // random fallback, so a foe standing in the way gets bumped.
        return target == null ? randomMoveDirection() : moveCoordinatesByDestination<PlayerController>(target.GetComponent<AIEnemyController>().c);
    }

    public Coordinates towardPlayerMoveDirection()
    {
        // Starts with the player as the target and switches to any friendly enemy that is strictly
        // closer, so allies draw foes away from the player.
        float minDist = c.distance(GameManager.player.GetComponent<PlayerController>().c);
        GameObject target = GameManager.player;
        foreach (GameObject entity in GameManager.entityList)
        {
            if (entity.GetComponent<AIEnemyController>() != null && !entity.GetComponent<AIEnemyController>().isFoe)
            {
                float dist = c.distance(entity.GetComponent<AIEnemyController>().c);
                if (minDist > dist)
                {
                    target = entity;
                    minDist = dist;
                }
            }
        }
        return moveCoordinatesByDestination<AIEnemyController>(target.GetComponent<Actor>().c);
    }

    public Coordinates awayPlayerMoveDirection()
    {
        // Takes the unit step toward the player, negates it, and passes the cell one step the
        // other way to the normal destination routine, so the usual blocking rules still apply.
        Coordinates playerPos = GameManager.player.GetComponent<PlayerController>().c;
        Vector2 dirVector = new Vector2(playerPos.x - c.x, playerPos.y - c.y);
        float length = Mathf.Abs(dirVector.x) + Mathf.Abs(dirVector.y);
        dirVector.x = dirVector.x / length; dirVector.y = dirVector.y / length;
        Coordinates direction = new Coordinates(Convert.ToInt32(Math.Round(dirVector.x, MidpointRounding.AwayFromZero)), Convert.ToInt32(Math.Round(dirVector.y, MidpointRounding.AwayFromZero)));
        return moveCoordinatesByDestination<AIEnemyController>(c.add(direction.multiplyBy(-1)));
    }


    /// <summary>
    /// Cells outside the map are ignored. An open cell gives a full step; otherwise an actor that can
    /// interact bumps halfway and returns, then acts on whatever is in the cell.
    /// </summary>
    public void moveGlobal(Coordinates direction, Coordinates newCoord, UnityEngine.Events.UnityAction afterMove)
    {
        if (!_moving && GameManager.isInBounds(newCoord))
        {
            GameObject hitObject = GameManager.ObjectEntityInSpot(newCoord);
            if (GameManager.isOpenSpot(newCoord))
            {
                // Stops any running tween, including breathing, so the step's move and scale
                // tweens do not mix with it.
                LeanTween.cancel(gameObject);
                // Issue with rotating the same direction twice making weird animations.
                if (direction.x != 0 && lastDirection != direction.x)
                {
                    lastDirection = direction.x;
                    // The actor turns only when its horizontal direction changes; vertical steps
                    // keep the current facing.
                    LeanTween.rotateY(gameObject, lastDirection == 1 ? 0 : 180, speed / 3f);
                }

                _moving = true;
                // The map is updated before the tween starts, so other actors see this actor in
                // its new cell while it is still animating.
                GameManager.entityMap[c.x, c.y] = null;
                c = newCoord;
                GameManager.entityMap[c.x, c.y] = gameObject;

                LeanTween.move(gameObject,
                    new Vector3(newCoord.x, newCoord.y, 0) * GameManager.size,
                    speed
                );
                // A scale pop up by 0.5 for half the step and back down for the other half. The
                // pop's completion, not the move tween, ends the move.
                LTDescr bounce = LeanTween.scale(gameObject,
                    new Vector3(startScale.x + .5f, startScale.y + .5f),
                    speed / 2);
                bounce.setOnComplete(
                    delegate ()
                    {
                        LeanTween.scale(gameObject,
                            new Vector3(startScale.x, startScale.y),
                            speed / 2)
                            .setOnComplete(() =>
                            {
                                // _moving is cleared before afterMove runs, so the callback can
                                // start another move.
                                _moving = false;
                                breathEffect();
                                if (this is PlayerController) { GameObject.Find("Canvas").GetComponent<UICanvasController>().playerMovementLockedByMenu(); }
                                
                                afterMove();
                            });
                    });
            }
            else if (_canInteractWithMap)
            {
                LeanTween.cancel(gameObject);
                // The actor stays in its cell. Only lastTarget is recorded, and the body lunges
                // half a cell toward the target and back.
                lastTarget = new Coordinates(newCoord);
                // Issue with rotating the same direction twice making weird animations.
                if (direction.x != 0 && lastDirection != direction.x)
                {
                    lastDirection = direction.x;
                    LeanTween.rotateY(gameObject, lastDirection == 1 ? 0 : 180, speed / 3f);
                }

                _moving = true;
                LeanTween.move(gameObject,
                    transform.position + new Vector3(direction.x / 2f, direction.y / 2f, 0) * GameManager.size,
                    speed / 2f
                ).setEaseInBack().setOnComplete(
                    () =>
                    {
                        LeanTween.move(gameObject,
                    transform.position - new Vector3(direction.x / 2f, direction.y / 2f, 0) * GameManager.size,
                    speed / 2f
                    ).setEaseOutBack();
                    });


                LTDescr bounce = LeanTween.scale(gameObject,
                    new Vector3(startScale.x + .2f, startScale.y + .2f),
                    speed / 2);
                bounce.setOnComplete(
                    delegate ()
                    {
                        LeanTween.scale(gameObject,
                            new Vector3(startScale.x, startScale.y),
                            speed / 2
                            )
                        .setOnComplete(() =>
                        {
                            _moving = false;
                            breathEffect();
                            if (this is PlayerController)
                            {
                                GameObject.Find("Canvas").GetComponent<UICanvasController>().playerMovementLockedByMenu();
                            }
                            
                            afterMove();
                        });
                    });
                // The occupant is acted upon at once, while the lunge is still playing, and
                // attackEffect fires right after that. afterMove still waits for the bounce to
                // finish.
                if (hitObject != null)
                {
                    hitObject.GetComponent<ObjectEntity>().actedUpon(this);
                    attackEffect();
                }
            }
        }
    }

    /// <summary>
    /// Hook run after each bump. It defaults to a no-op, so it can be invoked without a null check.
    /// </summary>
    public UnityAction attackEffect = () => { };
    public void moveLocal(Vector2 direction, UnityEngine.Events.UnityAction afterMove)
    {
        // The vector becomes the direction, and the vector added to c becomes the target cell.
        moveGlobal(new Coordinates(direction), c.add(direction), afterMove);
    }
    public abstract void checkDeath(Actor attacker);



    public int numberInStock(Item i)
    {
        // Amount of the first entry with the same name, or 0 when existsInInventory finds no
        // match.
        return this.existsInInventory(i) ? this.inventory.Find((Item item) => { return item.itemName == i.itemName; }).amount : 0;
    }
    public bool existsInInventory(Item i)
    {

        // Dispatches on the runtime type name. Weapons and armor match only entries with the same
        // name and durability; every other item matches by name alone.
        string s = i.GetType().ToString();
        switch (s)
        {
            case "Weapon":
                Weapon w = (Weapon)i;
                Item[] foundWeaps = this.inventory.Where((Item weap) => { return weap is Weapon && weap.itemName == w.itemName && ((Weapon)weap).durability == w.durability; }).ToArray();
                return foundWeaps.Length > 0;
            case "Armor":
                Armor a = (Armor)i;
                Item[] foundArms = this.inventory.Where((Item arm) => { return arm is Armor && arm.itemName == a.itemName && ((Armor)arm).durability == a.durability; }).ToArray();
                return foundArms.Length > 0;
            default:
                break;
        }

        Item[] found = this.inventory.Where((Item item) => { return item.itemName == i.itemName; }).ToArray();
        return found.Length > 0;
    }

    public Item addToInventory(Item i)
    {
        // Stacks using the same matching as existsInInventory. A match gains i.amount and is
        // returned; otherwise i itself is stored and returned. Two potions plus three potions give
        // one entry of 5, while swords with different durability stay as separate entries.
        string s = i.GetType().ToString();
        switch (s)
        {
            case "Weapon":
                Weapon w = (Weapon)i;
                Item[] foundWeaps = this.inventory.Where((Item weap) => { return weap is Weapon && weap.itemName == w.itemName && ((Weapon)weap).durability == w.durability; }).ToArray();
                if (foundWeaps.Length == 0)
                {
                    this.inventory.Add(i);
                    return i;
                }
                else
                {
                    this.inventory.Find((Item weap) => { return weap is Weapon && weap.itemName == w.itemName && ((Weapon)weap).durability == w.durability; }).amount += i.amount;
                    return this.inventory.Find((Item weap) => { return weap is Weapon && weap.itemName == w.itemName && ((Weapon)weap).durability == w.durability; });
                }
            case "Armor":
                Armor a = (Armor)i;
                Item[] foundArms = this.inventory.Where((Item arm) => { return arm is Armor && arm.itemName == a.itemName && ((Armor)arm).durability == a.durability; }).ToArray();
                if (foundArms.Length == 0)
                {
                    this.inventory.Add(i);
                    return i;
                }
                else
                {
                    this.inventory.Find((Item arm) => { return arm is Armor && arm.itemName == a.itemName && ((Armor)arm).durability == a.durability; }).amount += i.amount;
                    return this.inventory.Find((Item arm) => { return arm is Armor && arm.itemName == a.itemName && ((Armor)arm).durability == a.durability; });
                }

            default:
                break;
        }

        Item[] found = this.inventory.Where((Item item) => { return item.itemName == i.itemName; }).ToArray();
        if (found.Length == 0)
        {
            this.inventory.Add(i);
            return i;
        }
        else
        {
            this.inventory.Find((Item item) => { return item.itemName == i.itemName; }).amount += i.amount;
            return this.inventory.Find((Item item) => { return item.itemName == i.itemName; });
        }
    }

    public void removeFromInventory(KeyValuePair<string, int> kvp)
    {
        // An entry with this name must exist, because the result of Find is used directly. Asking
        // for the whole amount or more removes the entry: 5 less 3 leaves 2, and 5 less 5 removes
        // it.
        Item i = this.inventory.Find((Item item) => { return item.itemName == kvp.Key; });
        if (i.amount <= kvp.Value)
        {
            this.inventory.Remove(i);
        }
        else
        {
            i.amount -= kvp.Value;
        }
    }

    public void removeFromInventory(Item i, int amount)
    {
        // Matches by reference, not by name; an item that is not held is ignored.
        Item found = this.inventory.Where((Item item) => { return item == i; }).FirstOrDefault();
        if (found != null)
        {
            if (found.amount > amount)
            {
                found.amount -= amount;
            }
            else
            {
                this.inventory.Remove(found);
            }
        }
    }

    public void removeArrFromInventory(Item[] items)
    {
        foreach (Item i in items)
        {
            // Each item's own amount is the quantity removed.
            this.removeFromInventory(new KeyValuePair<string, int>(i.itemName, i.amount));
        }
    }

    public bool hasInInventory(Item i)
    {
        // Checks only by name against the first entry found, and is true when that entry holds at
        // least i.amount.
        Item found = this.inventory.Find((Item item) => { return item.itemName == i.itemName; });
        return found != null ? found.amount >= i.amount : false;
    }

    public bool hasArrInInventory(Item[] items)
    {
        foreach (Item i in items)
        {
            if (!this.hasInInventory(i))
            {
                return false;
            }
        }
        return true;
    }

    public bool hasArrInInventory(Dictionary<string, int> d)
    {
        foreach (string key in d.Keys)
        {
            // Builds a throwaway Item for each key carrying the required count, so the dictionary
            // maps item name to needed amount.
            if (!this.hasInInventory(new Item(key, d[key], 0, string.Empty)))
            {
                return false;
            }
        }
        return true;
    }

    public Item getItemInInventory(string name)
    {
        // Returns the entry by name when at least one is held, otherwise null.
        if (this.hasInInventory(new Item(name, 1, 0, string.Empty)))
        {
            return inventory.Find((Item item) => { return item.itemName.Equals(name); });
        }
        return null;
    }




    void Update()
    {
    }
}
