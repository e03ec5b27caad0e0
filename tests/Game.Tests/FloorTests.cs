/*
 * Plays whole floors of the game through swipes, taps and clicks, then reads the results back from
 * the board maps, the canvas texts, the floating texts and the save file. The pc field is shared:
 * bare or startFloor sets it, and takeExit, killBoss and slain move, arm or kill the player it
 * holds. bare empties a generated floor, and tile, put and drop then place terrain, actors and
 * items on chosen cells. text, floating and cell turn what is on screen or on the board into
 * strings for the asserts. Most tests end with noErrors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Generation, moving, fighting, harvesting, picking up, floors and areas, terrain and game over,
/// played through swipes and taps on GameplayScene, then the rules they rest on: damage, death,
/// armor wear, harvest levels, buffs, terrain, ads.
/// </summary>
public class FloorTests : GameTest
{
    /// <summary>
    /// Set by bare, and directly by startFloor in the generation test; the helpers that read it
    /// need one of those to have run first.
    /// </summary>
    PlayerController pc;

    // A floor of the area with nothing on it but the player at (x, y) and the exit.
    PlayerController bare(int area = 0, int x = 3, int y = 4, string who = "Player_Blue")
    {
        // The level fields are set before startFloor so the new floor is built for the requested
        // area.
        GameManager.currentLevel = area;
        GameManager.topLevel = area;
        pc = startFloor(who);
        // On every cell this removes the interactible and any entity that is not the player, then
        // swaps blocking terrain for the area's tile set name plus "1". The test gets an open
        // floor whose exit is still in place.
        for (int i = 0; i < GameManager.width; i++)
        {
            for (int j = 0; j < GameManager.height; j++)
            {
                GameManager.removeInLocation(GameManager.interactibleMap, i, j);
                // The player's own cell is skipped so that it is not removed along with the
                // others.
                if (GameManager.entityMap[i, j] != GameManager.player)
                {
                    GameManager.removeInLocation(GameManager.entityMap, i, j);
                }
                if (GameManager.terrainMap[i, j].GetComponent<TerrainScript>().blocking)
                {
                    tile(i, j, LevelGenerator.levels[area] + "1");
                }
            }
        }
        // The old cell is emptied first so the player is not left registered at two places after
        // setInLocation.
        GameManager.entityMap[pc.c.x, pc.c.y] = null;
        GameManager.setInLocation(pc.gameObject, GameManager.entityMap, x, y);
        // If the requested cell is the exit, it becomes a plain tile so the player does not begin
        // standing on it.
        if (exitAt().x == x && exitAt().y == y)
        {
            tile(x, y, LevelGenerator.levels[area] + "1");
        }
        Host.Run(0.5f);
        return pc;
    }

    /// <summary>
    /// Removes whatever terrain holds the cell, puts a new instance of the prefab there and returns
    /// its TerrainScript.
    /// </summary>
    TerrainScript tile(int x, int y, string prefab)
    {
        GameManager.removeInLocation(GameManager.terrainMap, x, y);
        GameManager.setInLocation(GameManager.inst(prefab), GameManager.terrainMap, x, y);
        return GameManager.terrainMap[x, y].GetComponent<TerrainScript>();
    }

    /// <summary>
    /// Scans column by column and returns the first cell holding ExitTerrain, or (-1, -1) when
    /// there is none. Empty terrain slots are skipped through Unity's bool test on the object.
    /// </summary>
    static Coordinates exitAt()
    {
        for (int i = 0; i < GameManager.width; i++)
            for (int j = 0; j < GameManager.height; j++)
                if (GameManager.terrainMap[i, j] && GameManager.terrainMap[i, j].GetComponent<ExitTerrain>())
                    return new Coordinates(i, j);
        return new Coordinates(-1, -1);
    }

    // Steps the player onto the exit from the cell before it.
    void takeExit()
    {
        // The start cell is the exit minus its direction: an exit at (3, 0) facing (0, -1) gives
        // (3, 1), and swipe(0, -1) then walks onto the exit.
        Coordinates e = exitAt();
        Coordinates d = GameManager.terrainMap[e.x, e.y].GetComponent<ExitTerrain>().exitDirection;
        Coordinates from = e.add(d.multiplyBy(-1));
        // The start cell is cleared of interactibles and entities, and the player's old slot is
        // freed, so the move cannot be blocked and the player is not listed twice.
        GameManager.removeInLocation(GameManager.interactibleMap, from.x, from.y);
        GameManager.entityMap[pc.c.x, pc.c.y] = null;
        GameManager.removeInLocation(GameManager.entityMap, from.x, from.y);
        GameManager.setInLocation(pc.gameObject, GameManager.entityMap, from.x, from.y);
        swipe(d.x, d.y);
    }

    // Kills the area's boss next to the player with one bump.
    void killBoss(int area)
    {
        // The boss is taken as the last entry in the area's monster row.
        string[] row = LevelGenerator.monsters[area];
        // The boss goes to the right unless the player is in the last column, x = 6, in which case
        // it goes to the left, so it stays on the board.
        Coordinates at = pc.c.x < 6 ? pc.c.add(new Coordinates(1, 0)) : pc.c.add(new Coordinates(-1, 0));
        GameManager.removeInLocation(GameManager.interactibleMap, at.x, at.y);
        GameManager.removeInLocation(GameManager.entityMap, at.x, at.y);
        // The boss's cell is reset to plain terrain so that cell offers no terrain effect.
        tile(at.x, at.y, LevelGenerator.levels[area] + "1");
        AIBossEnemyController boss = put<AIBossEnemyController>(row[row.Length - 1], at.x, at.y);
        // A frame passes before health is lowered, so start-up code on the new actor runs first
        // and cannot undo the change to 1.
        Host.Frame();
        boss.health = 1;
        // The one-turn attack bonus of 20 makes sure the single bump finishes the boss.
        new Buff(true, attack: 20, turns: 1).applyBuff(pc);
        // at.x - pc.c.x is +1 or -1, so the swipe is a bump into the boss.
        swipe(at.x - pc.c.x, 0);
        // A destroyed component compares equal to null through Unity's equality.
        Assert.True(boss == null);
    }

    /// <summary>
    /// Spawns the prefab as an AI actor on the cell and returns its component of type T.
    /// </summary>
    static T put<T>(string prefab, int x, int y) where T : Component
    {
        return GameManager.generateNewAIActor(prefab, x, y).GetComponent<T>();
    }

    /// <summary>
    /// Places the item prefab in the interactible map without any turn passing and hands back its
    /// Collectible.
    /// </summary>
    static Collectible drop(string prefab, int x, int y)
    {
        GameObject o = GameManager.inst(prefab);
        GameManager.setInLocation(o, GameManager.interactibleMap, x, y);
        return o.GetComponent<Collectible>();
    }

    /// <summary>
    /// Walks the path from the canvas one child name at a time: "TopNav/TopNavInner/ATK" makes
    /// three Find calls. A missing name leaves t null, and the next call on it throws.
    /// </summary>
    static string text(string path)
    {
        Transform t = GameObject.Find("Canvas").transform;
        foreach (string n in path.Split('/'))
        {
            t = t.Find(n);
        }
        return t.GetComponent<Text>().text;
    }

    // The floating texts now on screen.
    static List<string> floating()
    {
        List<string> l = new List<string>();
        foreach (Transform t in GameObject.Find("Canvas").transform)
        {
            if (t.GetComponent<FloatingText>())
            {
                l.Add(t.GetComponent<Text>().text);
            }
        }
        return l;
    }

    /// <summary>
    /// Gives the name of whatever the game reports in the spot, or "" when the spot is empty.
    /// </summary>
    static string cell(int x, int y)
    {
        GameObject o = GameManager.ObjectEntityInSpot(new Coordinates(x, y));
        return o ? o.name : "";
    }

    [Fact]
    public void GenerationBuildsEachAreasFloor()
    {
        bool boss = false, visitor = false;
        // Twelve runs cover areas 0 to 5 twice each (area is run / 2). floors alternates between 0
        // and 20, and the seed is the run number, so every run is repeatable.
        for (int run = 0; run < 12; run++)
        {
            int area = run / 2;
            GameManager.currentLevel = area;
            GameManager.topLevel = area;
            GameManager.floors = run % 2 * 20;
            System.Environment.SetEnvironmentVariable("GAME_SEED", run.ToString());
            pc = startFloor();
            string tileSet = LevelGenerator.levels[area];
            Coordinates exit = exitAt();
            // The exit lies on the board's edge: column 0 or 6, or row 0 or 8.
            Assert.True(exit.x == 0 || exit.y == 0 || exit.x == 6 || exit.y == 8);
            // Besides sitting in the map, every terrain root except the tile set's "3" tiles must
            // also be present in terrainMap.
            Assert.Equal(tileSet + "Exit", GameManager.terrainMap[exit.x, exit.y].name);
            // No tile lies about that is not on the board.
            Assert.All(Host.Roots().Where(o => o.GetComponent<TerrainScript>() && o.name != tileSet + "3"), o => Assert.Contains(o, GameManager.terrainMap.Cast<GameObject>()));
            // The exit is reachable: walking over open tiles and harvestables (which can be cut down).
            HashSet<string> seen = new HashSet<string>();
            // A breadth-first search from the player. Cells are keyed as "x,y" strings, and a cell
            // is dropped when it is off the board, has blocking terrain or was seen before. Only
            // terrain is checked, so harvestables and actors never stop it.
            Queue<Coordinates> open = new Queue<Coordinates>();
            open.Enqueue(pc.c);
            while (open.Count > 0)
            {
                Coordinates c = open.Dequeue();
                if (!GameManager.isInBounds(c) || GameManager.terrainMap[c.x, c.y].GetComponent<TerrainScript>().blocking || !seen.Add(c.x + "," + c.y))
                {
                    continue;
                }
                foreach (Coordinates d in pc.directions)
                {
                    open.Enqueue(c.add(d));
                }
            }
            Assert.Contains(exit.x + "," + exit.y, seen);
            // Each floor must offer at least one harvestable.
            Assert.Contains(GameManager.interactibleMap.Cast<GameObject>(), o => o && o.GetComponent<Harvestable>());
            foreach (GameObject e in GameManager.entityList.Where(e => e.GetComponent<AIEnemyController>()))
            {
                // Every enemy must come from this area's monster row, and across all runs at least
                // one must be a boss.
                Assert.Contains(e.name, LevelGenerator.monsters[area]);
                boss |= e.GetComponent<AIBossEnemyController>() != null;
            }
            string track = GameObject.Find("MusicSingleton").GetComponent<AudioSource>().clip.name;
            // The music names Boss or Final exactly when a boss is on the floor.
            Assert.Equal(GameManager.entityList.Any(e => e.GetComponent<AIBossEnemyController>()), track.Contains("Boss") || track.Contains("Final"));
            visitor |= GameManager.entityList.Any(e => e.name == "Merchant" || e.name == "Priest" || e.name == "Heretic");
            // The area's title text appears only on the runs whose floors count is 0; on the
            // others it is empty.
            Assert.Equal(run % 2 == 0 ? LevelGenerator.levelNameProper[area] : "", text("LevelTitle/Inner/Text"));
            Assert.Equal(area, FileHandler.Instance.Load(GameManager.saveId).currentLevel);
            // The host and the player are reset so the next startFloor builds a fresh floor.
            Host.Reset();
            GameManager.player = null;
        }
        Assert.True(boss, "boss");
        Assert.True(visitor, "visitor");
        // Seed 102 turns down the first place rolled for the exit: the one taken faces off the board.
        GameManager.floors = 20;
        GameManager.currentLevel = GameManager.topLevel = 0;
        System.Environment.SetEnvironmentVariable("GAME_SEED", "102");
        pc = startFloor();
        Coordinates at = exitAt();
        Assert.False(GameManager.isInBounds(at.add(GameManager.terrainMap[at.x, at.y].GetComponent<ExitTerrain>().exitDirection)));
        noErrors();
    }

    [Fact]
    public void MovingTakesOneTurnACell()
    {
        // The player starts at (5, 4). A left bump against the Grass3 tile leaves x at 5, yet the
        // ability counter still drops to 14.
        bare(0, 5, 4);
        tile(4, 4, "Grass3");
        AIEnemyController slime = put<AIEnemyController>("Slime", 5, 0);
        AIPlayerController priest = put<AIPlayerController>("Priest", 1, 7);
        new Buff(true, attack: 5, turns: 2, name: "Fury").applyBuff(pc);
        Host.Run(0.5f);
        // 8 is the base attack of 3 plus Fury's 5; once the buff wears off the display goes back
        // to 3.
        Assert.Equal("8", text("TopNav/TopNavInner/ATK"));
        int slimeAtk = slime.atk;
        // Both buffs last two turns, so after two swipes both lists are empty and the slime's
        // attack is back to its starting value.
        new Buff(true, attack: 1, turns: 2, name: "Rage").applyBuff(slime);
        swipe(-1, 0);
        Assert.Equal(5, pc.c.x);
        Assert.Equal("14", text("BottomNav/BottomNavInner/PlayerAbility/Text"));
        swipe(1, 0);
        Assert.Equal("6,4", pc.c.x + "," + pc.c.y);
        Assert.Equal("13", text("BottomNav/BottomNavInner/PlayerAbility/Text"));
        Assert.Equal("3", text("TopNav/TopNavInner/ATK"));
        Assert.Empty(pc.buffs);
        Assert.Empty(slime.buffs);
        Assert.Equal(slimeAtk, slime.atk);
        // In two turns the slime has moved from (5, 0) to (5, 2), one cell a turn.
        Assert.Equal("5,2", slime.c.x + "," + slime.c.y);
        swipe(1, 0);
        // At x = 6, the last column, the right swipe goes nowhere, and the counter stays at 13.
        Assert.Equal("13", text("BottomNav/BottomNavInner/PlayerAbility/Text"));
        // Tap mode: a tap on a cell steps one cell toward it.
        GameManager.movementModeTap = true;
        // The tap lands on the screen point of cell (6, 8), and the player at (6, 4) takes one
        // step toward it, to (6, 5).
        Vector2 at = Camera.main.WorldToScreenPoint(new Vector3(6 * GameManager.size, 8 * GameManager.size, 0));
        Host.PointerDown(at);
        Host.Frame();
        Host.PointerUp(at);
        Host.Run(1f);
        Assert.Equal("6,5", pc.c.x + "," + pc.c.y);
        swipe(0, 1);
        swipe(0, 1);
        // Two more turns must have moved the priest away from (1, 7).
        Assert.NotEqual("1,7", priest.c.x + "," + priest.c.y);
        noErrors();
    }

    [Fact]
    public void FightingTradesBlowsAndPaysTheKiller()
    {
        bare(0, 3, 4);
        Weapon dagger = (Weapon)CraftManager.getItemByName("Stone Dagger");
        // With durability 1 the dagger breaks after this attack, which empties the weapon slot and
        // its marker.
        dagger.durability = 1;
        pc.equipWeapon(dagger);
        AIEnemyController goblin = put<AIEnemyController>("Goblin", 4, 4);
        swipe(1, 0);
        // Two strikes of attack 4 less defence 1; the dagger had one use left; the goblin hits back 3 - 1.
        Assert.Equal(new[] { "-3", "-3" }, floating().Where(t => t.StartsWith("-3")));
        // The goblin starts at 8: two hits of 3 leave 2, and the return blow of 2 takes the player
        // from 30 to 28.
        Assert.Equal(2, goblin.health);
        Assert.Null(pc.weapon);
        Assert.Equal("", text("TopNav/TopNavInner/EquippedWeapon/DurabilityMarker"));
        Assert.Equal("28/30", text("TopNav/TopNavInner/Health"));
        swipe(1, 0);
        Assert.True(goblin == null);
        // The kill pays 3 gold and drops one unit of either raw meat or wood on the goblin's cell.
        Assert.Equal("3", text("TopNav/TopNavInner/Gold"));
        Assert.Contains(cell(4, 4), new[] { "Raw Meat", "Wood" });
        Assert.Equal(1, GameManager.interactibleMap[4, 4].GetComponent<Collectible>().i.amount);
        Assert.NotNull(GameObject.Find("DeathParticles"));
        // An ally goes for the nearest foe and hurts it.
        AIEnemyController ally = put<AIEnemyController>("Slime", 0, 0);
        // Three swipes give the ally time to reach the foe and exchange blows; each must end below
        // its starting health.
        ally.becomeFriendly();
        AIEnemyController foe = put<AIEnemyController>("Goblin", 0, 3);
        swipe(-1, 0);
        swipe(1, 0);
        swipe(-1, 0);
        Assert.True(foe.health < 8 && ally.health < 6);
        // An ally's killing blow: an empty drop entry leaves nothing; on the boss it ends the area.
        foe.health = 1;
        // With drops = {""}, the kill leaves the cell empty.
        foe.drops = new[] { "" };
        foe.actedUpon(ally);
        Host.Frame();
        Assert.True(foe == null);
        Assert.Equal("", cell(0, 3));
        AIBossEnemyController boss = put<AIBossEnemyController>("Many Eyed Giant", 6, 8);
        boss.health = 1;
        // A boss killed by an ally still grants a relic and moves the run on to area 1.
        boss.actedUpon(ally);
        Host.Frame();
        Assert.True(boss == null);
        Assert.Single(pc.relics);
        Assert.Equal("1 1 -2", GameManager.currentLevel + " " + GameManager.topLevel + " " + GameManager.floors);
        noErrors();
    }

    [Fact]
    public void HarvestingYieldsAndLevelsUp()
    {
        bare(0, 3, 4);
        GameManager.autoPickUp = true;
        // XP starts at 9 so this rock's XP takes the player to level 2, as the asserts that follow
        // expect.
        pc.harvestXP = 9;
        Harvestable rock = GameManager.inst("Rock").GetComponent<Harvestable>();
        GameManager.setInLocation(rock.gameObject, GameManager.interactibleMap, 3, 5);
        // At most three bumps, stopping as soon as the rock is gone; harvesting never moves the
        // player off (3, 4).
        for (int i = 0; i < 3 && rock; i++)
        {
            swipe(0, 1);
        }
        Assert.True(rock == null);
        Assert.Equal("3,4", pc.c.x + "," + pc.c.y);
        Assert.Equal("Level 2, Harvest Power 5", text("TopNav/TopNavInner/HarvestEXP_marker"));
        Assert.Contains("Harvest Level 2!", floating());
        Assert.Contains(floating(), t => t.StartsWith("Stone x"));
        Assert.Equal("", cell(3, 5));
        Assert.True(pc.numberInStock(new Item("Stone")) > 0);
        // At the top level the XP stops at the bar's end.
        pc.harvestLevel = GameManager.maxHarvestLevel;
        // With the level at its maximum and the bar full, XP must stay at 15 after the rock is cut
        // down.
        pc.harvestXP = pc.maxHarvestXP;
        rock = GameManager.inst("Rock").GetComponent<Harvestable>();
        GameManager.setInLocation(rock.gameObject, GameManager.interactibleMap, 3, 5);
        for (int i = 0; i < 3 && rock; i++)
        {
            swipe(0, 1);
        }
        Assert.Equal(GameManager.maxHarvestLevel + " 15", pc.harvestLevel + " " + pc.harvestXP);
        noErrors();
    }

    [Fact]
    public void PickingUpStacksEvenWhenFull()
    {
        bare(0, 3, 4);
        // 19 fillers plus one Berry make 20 stacks, a full inventory.
        for (int i = 0; i < 19; i++)
        {
            pc.addToInventory(new Item("Filler" + i, 1, 0, ""));
        }
        pc.addToInventory(new Item("Berry", 1, 0, ""));
        drop("Wood", 3, 5);
        drop("Berry", 2, 4);
        // New wood is refused with "Inventory Full!" and stays on its cell, but a berry joins the
        // existing stack, so the count remains 20.
        swipe(0, 1);
        Assert.Contains("Inventory Full!", floating());
        Assert.Equal("Wood", cell(3, 5));
        Assert.Equal(0, pc.numberInStock(new Item("Wood")));
        swipe(-1, 0);
        Assert.Equal("", cell(2, 4));
        Assert.True(pc.numberInStock(new Item("Berry")) > 1);
        Assert.Equal(20, pc.inventory.Count);
        noErrors();
    }

    [Fact]
    public void TerrainActsOnWhoeverStandsThere()
    {
        // The player begins at (3, 0) with 20 health, and the four path tiles above get one effect
        // each.
        bare(0, 3, 0);
        pc.health = 20;
        TerrainScript[] path = new TerrainScript[5];
        Color[] plain = new Color[5];
        for (int y = 1; y < 5; y++)
        {
            path[y] = GameManager.terrainMap[3, y].GetComponent<TerrainScript>();
            plain[y] = path[y].GetComponent<SpriteRenderer>().color;
        }
        path[1].changeTerrain(TerrainScript.terrainEffect.HEALS);
        path[2].changeTerrain(TerrainScript.terrainEffect.POISON);
        path[3].changeTerrain(TerrainScript.terrainEffect.CALTROPS);
        path[4].changeTerrain(TerrainScript.terrainEffect.PARALZ);
        Assert.NotEqual(plain[1], path[1].GetComponent<SpriteRenderer>().color);
        swipe(0, 1);
        // Healing adds 3 (23), poison takes 1 (22), caltrops take 3 (19), and paralysis shows
        // attack 0.
        Assert.Equal("23/30", text("TopNav/TopNavInner/Health"));
        swipe(0, 1);
        Assert.Equal("22/30", text("TopNav/TopNavInner/Health"));
        swipe(0, 1);
        Assert.Equal("19/30", text("TopNav/TopNavInner/Health"));
        swipe(0, 1);
        Assert.Equal("0", text("TopNav/TopNavInner/ATK"));
        // Five turns on, every tile has its own colour back and acts no more.
        swipe(0, 1);
        for (int y = 1; y < 5; y++)
        {
            Assert.Equal(plain[y], path[y].GetComponent<SpriteRenderer>().color);
        }
        Assert.Equal("19/30", text("TopNav/TopNavInner/Health"));
        // A push tile moves its guest off; a gloom plant poisons the tile it stands on, but not itself.
        GameManager.terrainMap[3, 6].GetComponent<TerrainScript>().changeTerrain(TerrainScript.terrainEffect.MOVEDIR);
        // After five steps up the player stands at (3, 5), so the next step lands on the push tile
        // at (3, 6).
        AIEnemyController plant = put<AIEnemyController>("Gloom Plant", 0, 8);
        swipe(0, 1);
        Assert.NotEqual("3,6", pc.c.x + "," + pc.c.y);
        swipe(0, -1);
        Color poisoned = GameManager.terrainMap[plant.c.x, plant.c.y].GetComponent<SpriteRenderer>().color;
        // The tile's own alpha is reused, so only its red, green and blue are compared.
        Assert.Equal(new Color(0.7f, 0.2f, 0.9f, poisoned.a), poisoned);
        // The plant keeps 23 health: the poison it spreads does not hurt it.
        Assert.Equal(23, plant.health);
        // A monster killed by caltrops pays the player.
        AIEnemyController slime = put<AIEnemyController>("Slime", 0, 0);
        // The frame lets the new slime start up before its health is cut to 1.
        Host.Frame();
        slime.health = 1;
        TerrainScript spikes = GameManager.terrainMap[0, 0].GetComponent<TerrainScript>();
        spikes.changeTerrain(TerrainScript.terrainEffect.CALTROPS);
        // tickDown makes the caltrops act at once, without a turn passing; the kill pays the
        // player 3 gold.
        spikes.tickDown();
        Host.Frame();
        Assert.True(slime == null);
        Assert.Equal(3, pc.gold);
        // The lightning beast's blows turn the struck tile to paralysis or caltrops.
        LightningBeastXolotl beast = put<LightningBeastXolotl>("Lightning Beast Xolotl", 6, 8);
        Host.Frame();
        TerrainScript struck = GameManager.terrainMap[5, 5].GetComponent<TerrainScript>();
        Color before = struck.GetComponent<SpriteRenderer>().color;
        // lastTarget fixes the struck cell at (5, 5); ten calls give the effect several chances,
        // and the assert only needs the colour to have changed.
        beast.lastTarget = new Coordinates(5, 5);
        for (int i = 0; i < 10; i++)
        {
            beast.attackEffect();
        }
        Assert.NotEqual(before, struck.GetComponent<SpriteRenderer>().color);
        noErrors();
    }

    [Fact]
    public void ExitsLeadToTheNextFloorTheInnAndTheNextArea()
    {
        bare(0, 3, 4);
        // The two-floor guard buff has one floor left after one exit, and the save counts one
        // floor.
        new Buff(true, defense: 2, floors: 2, name: "Guard").applyBuff(pc);
        takeExit();
        Assert.Equal("2", text("TopNav/TopNavInner/Floor"));
        // Exactly one PlayerHighlight must remain on the player after the floor change.
        Assert.Single(pc.transform.Cast<Transform>(), t => t.name == "PlayerHighlight");
        Assert.Equal(1, pc.buffs[0].floors);
        Assert.Equal(1, FileHandler.Instance.Load(GameManager.saveId).floors);
        // bare builds a fresh floor of area 0 for the boss fight.
        bare(0, 3, 4);
        killBoss(0);
        Assert.Equal("Level Complete! Earned a New Relic!", text("LevelComplete/Inner/Text"));
        Assert.Single(pc.relics);
        takeExit();
        // The Inn Between: bar, two tables, the exit and its five visitors.
        Assert.Equal("Inn Between", text("LevelTitle/Inner/Text"));
        // The Inn starts the player at (3, 1), one cell above the Inn's exit at (3, 0).
        Assert.Equal("3,1", pc.c.x + "," + pc.c.y);
        Assert.Equal(new[] { "BarTable", "BarTable", "BarTable", "BarTable", "BarTable" }, Enumerable.Range(1, 5).Select(x => cell(x, 7)));
        Assert.Equal("TableTopLeft TableBottomRight InnBetweenExit", cell(1, 3) + " " + cell(5, 4) + " " + cell(3, 0));
        Assert.Equal("Bartender", cell(3, 8));
        // Every entity except the player, sorted by name, must be exactly these five.
        Assert.Equal(new[] { "Bartender", "Damsel", "Heretic", "Merchant", "Priest" }, GameManager.entityList.Select(e => e.name).Where(n => n != pc.name).OrderBy(n => n));
        // Stepping onto the Inn's exit opens a menu offering the Grasslands; Yes goes on to area
        // 1, Cinder Canyon, and the save records it.
        swipe(0, -1);
        Assert.Equal("Grasslands", text("MiscMenu/MiscMenuInner/ButtonList/SquareButton/Text"));
        Assert.True(Host.Click("Canvas/MiscMenu/MiscMenuInner/YesButton"));
        Host.Run(1f);
        Assert.Equal("Cinder Canyon", text("LevelTitle/Inner/Text"));
        Assert.Equal(1, FileHandler.Instance.Load(GameManager.saveId).currentLevel);
        // Back to the Grasslands from the Inn: its boss gives no second relic.
        GameManager.floors = -1;
        // With floors at -1, reloading GameplayScene puts the player back in the Inn, and the next
        // step onto its exit opens the area menu again.
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameplayScene");
        Host.Run(1f);
        swipe(0, -1);
        // The square button, which offered the Grasslands above, sends the run back to area 0.
        Assert.True(Host.Click("Canvas/MiscMenu/MiscMenuInner/ButtonList/SquareButton"));
        Host.Run(1f);
        Assert.Equal("Grasslands", text("LevelTitle/Inner/Text"));
        killBoss(0);
        // A second win in an area already beaten shows the plain message and leaves the relic
        // count at one.
        Assert.Equal("Level Complete!", text("LevelComplete/Inner/Text"));
        Assert.Single(pc.relics);
        Assert.Equal("1 1 -2", GameManager.currentLevel + " " + GameManager.topLevel + " " + GameManager.floors);
        noErrors();
    }

    [Fact]
    public void TheSixthBossLeadsToTheWinScene()
    {
        bare(5, 3, 4);
        string id = GameManager.saveId;
        killBoss(5);
        // pc.relics.Count + 5 equals 6 only if exactly one relic was earned on this floor.
        Assert.Equal(6, pc.relics.Count + 5);
        takeExit();
        Assert.NotNull(GameObject.Find("Canvas").GetComponent<GameWonSceneController>());
        // Winning deletes the run's save and clears the player.
        Assert.Null(FileHandler.Instance.Load(id));
        Assert.True(GameManager.player == null);
        // On through the credits to the title, which offers no run to continue.
        Assert.True(Host.Click("Canvas/NextButton"));
        // Next leads to the credits and Back to the title; the title's save menu then holds a
        // single entry, "New Game".
        Host.Run(1f);
        Assert.True(Host.Click("Canvas/BackButton"));
        Host.Run(2f);
        swipe(0, 0);
        Host.Run(0.5f);
        Assert.Equal("New Game", text("Menu0/SaveMenuInner/SaveFile/Text"));
        Assert.Equal(1, GameObject.Find("Canvas/Menu0/SaveMenuInner").transform.childCount);
        noErrors();
    }

    /// <summary>
    /// Path prefix of the game-over buttons, for Host.Click.
    /// </summary>
    const string over = "Canvas/GameOverMenu/GameOverMenuInner/";

    // A goblin next to the player deals the last blow.
    void slain()
    {
        // At 1 health, two swipes give a goblin at (3, 5) two turns to strike. An entity already
        // on that cell is kept, so repeated calls reuse the same goblin.
        pc.health = 1;
        if (!GameManager.entityMap[3, 5])
        {
            put<AIEnemyController>("Goblin", 3, 5);
        }
        swipe(1, 0);
        swipe(-1, 0);
        Assert.False(pc.gameObject.activeSelf);
    }

    [Fact]
    public void DeathOffersGoldOrAdThenTheTitle()
    {
        bare(0, 3, 4);
        // 200 gold pays the 100-gold revive once: the player returns at 20/30 and the save shows
        // 100 gold.
        pc.gold = 200;
        slain();
        // The menu under the game-over screen cannot be reached.
        Assert.False(Host.Click("Canvas/TopNav/TopNavInner/MenuButton"));
        Assert.Equal("Pay 100 Gold", text("GameOverMenu/GameOverMenuInner/CoinsOption/Text"));
        Assert.Equal("View Ad (5 left)", text("GameOverMenu/GameOverMenuInner/AdOption/Text"));
        Assert.True(Host.Click(over + "CoinsOption"));
        Host.Run(0.5f);
        Assert.True(pc.gameObject.activeSelf);
        Assert.Equal("20/30", text("TopNav/TopNavInner/Health"));
        Assert.Equal(100, FileHandler.Instance.Load(GameManager.saveId).gold);
        slain();
        Assert.True(Host.Click(over + "AdOption"));
        Host.Run(0.5f);
        Assert.True(pc.gameObject.activeSelf);
        // One ad view is counted, so the next death offers 4 left.
        Assert.Equal(1, GameManager.adviews);
        // GAME_ADS_FAIL makes the ad fail. Its first click shows the failure title, and after a
        // second click and 16 s the game is at the title with the save gone.
        System.Environment.SetEnvironmentVariable("GAME_ADS_FAIL", "1");
        slain();
        Assert.Equal("View Ad (4 left)", text("GameOverMenu/GameOverMenuInner/AdOption/Text"));
        Assert.True(Host.Click(over + "AdOption"));
        Host.Run(0.5f);
        Assert.Equal("Could not load ad...", text("GameOverMenu/GameOverMenuInner/Title"));
        Assert.True(Host.Click(over + "AdOption"));
        string id = GameManager.saveId;
        Host.Run(16f);
        Assert.NotNull(GameObject.Find("Canvas").GetComponent<TitleSceneController>());
        Assert.Null(FileHandler.Instance.Load(id));
        noErrors();
    }

    [Fact]
    public void GiveUpDeletesTheRunTitleKeepsIt()
    {
        bare(0, 3, 4);
        string id = GameManager.saveId;
        Assert.True(Host.Click("Canvas/TopNav/TopNavInner/MenuButton"));
        Assert.True(Host.Click("Canvas/MainMenu/MainMenuInner/TitleButton"));
        Assert.True(Host.Click("Canvas/MiscMenu/MiscMenuInner/YesButton"));
        Host.Run(1f);
        Assert.NotNull(GameObject.Find("Canvas").GetComponent<TitleSceneController>());
        Assert.NotNull(FileHandler.Instance.Load(id));
        bare(0, 3, 4);
        id = GameManager.saveId;
        // With five ad views used, the ad button shows 0 left and cannot be clicked; the coin
        // option then reports too few coins.
        GameManager.adviews = 5;
        slain();
        Assert.Equal("View Ad (0 left)", text("GameOverMenu/GameOverMenuInner/AdOption/Text"));
        Assert.False(Host.Click(over + "AdOption"));
        Assert.True(Host.Click(over + "CoinsOption"));
        Assert.Equal("You don't have enough coins...", text("GameOverMenu/GameOverMenuInner/Title"));
        // Giving up and confirming deletes the save, unlike going to the title from the main menu
        // above, which keeps it.
        Assert.True(Host.Click(over + "GiveUpButton"));
        Assert.True(Host.Click("Canvas/MiscMenu/MiscMenuInner/YesButton"));
        Host.Run(1f);
        Assert.NotNull(GameObject.Find("Canvas").GetComponent<TitleSceneController>());
        Assert.Null(FileHandler.Instance.Load(id));
        noErrors();
    }

    [Fact]
    public void DashOntoTheExitLeaves()
    {
        bare(0, 3, 4);
        // An exit placed at (6, 4), three cells right of the player.
        tile(6, 4, "GrassExit");
        pc.mySkill.cooldown = 0;
        // With the cooldown at 0 the ability can be clicked, and the swipe that follows carries
        // the player onto the exit, so floor 2 begins.
        Assert.True(Host.Click("Canvas/BottomNav/BottomNavInner/PlayerAbility"));
        swipe(1, 0);
        Assert.Equal("2", text("TopNav/TopNavInner/Floor"));
        noErrors();
    }

    [Fact]
    public void FoesHurtThroughDefenceAndWearTheArmor()
    {
        bare(0, 3, 4);
        Armor tunic = (Armor)CraftManager.getItemByName("Leaf Tunic");
        tunic.durability = 3;
        pc.equipArmor(tunic);
        AIEnemyController orc = put<AIEnemyController>("Orc", 0, 0);
        pc.actedUpon(orc);
        // One orc hit through the tunic costs 2 health (30 to 28) and 1 durability (3 to 2).
        Assert.Equal("28/30", text("TopNav/TopNavInner/Health"));
        Assert.Equal("2 Durability", text("TopNav/TopNavInner/EquippedArmor/DurabilityMarker"));
        AIEnemyController friend = put<AIEnemyController>("Orc", 0, 1);
        friend.becomeFriendly();
        // The friendly orc does no damage, so the two hostile hits give 28 - 2 - 2 = 24 and wear
        // the tunic from 2 to 0, which breaks it.
        pc.actedUpon(friend);
        pc.actedUpon(orc);
        pc.actedUpon(orc);
        Assert.Equal("24/30", text("TopNav/TopNavInner/Health"));
        Assert.Contains("Leaf Tunic broke!", floating());
        Assert.Null(pc.armor);
        Assert.Equal("1", text("TopNav/TopNavInner/DEF"));
        // A one-turn defence of 9 blocks the next hit completely; manageTick then ends that turn.
        new Buff(true, defense: 9, turns: 1).applyBuff(pc);
        pc.actedUpon(orc);
        Assert.Equal(24, pc.health);
        pc.manageTick();
        pc.health = 3;
        // At 3 health this hit kills the player and opens the game-over menu.
        pc.actedUpon(orc);
        Assert.False(pc.gameObject.activeSelf);
        Assert.True(GameObject.Find("Canvas").transform.Find("GameOverMenu").gameObject.activeSelf);
        pc.actedUpon(orc);
        // A blow to the dead player leaves health at 0, not below it.
        Assert.Equal(0, pc.health);
        noErrors();
    }

    [Fact]
    public void AccuracyMakesCritsAndMisses()
    {
        bare(0, 3, 4);
        AIEnemyController goblin = put<AIEnemyController>("Goblin", 4, 4);
        // +30 accuracy makes the strike critical and -30 makes it miss: the goblin falls from 8 to
        // 5, then stays at 5.
        new Buff(true, accuracy: 30, turns: 1).applyBuff(pc);
        swipe(1, 0);
        Assert.Contains("Critical! -3", floating());
        Assert.Equal(5, goblin.health);
        new Buff(true, accuracy: -30, turns: 1).applyBuff(pc);
        swipe(1, 0);
        Assert.Contains("Miss.", floating());
        Assert.Equal(5, goblin.health);
        noErrors();
    }
}
