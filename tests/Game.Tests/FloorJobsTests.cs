using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs on the floor (JOBS.md rows 5-9, 18-20) played through swipes and taps on GameplayScene,
/// then the rules they rest on: damage, death, armor wear, harvest levels, buffs, terrain, ads.
/// </summary>
public class FloorJobsTests : GameTest
{
    PlayerController pc;

    // A floor of the area with nothing on it but the player at (x, y) and the exit.
    PlayerController bare(int area = 0, int x = 3, int y = 4, string who = "Player_Blue")
    {
        GameManager.currentLevel = area;
        GameManager.topLevel = area;
        pc = startFloor(who);
        for (int i = 0; i < GameManager.width; i++)
        {
            for (int j = 0; j < GameManager.height; j++)
            {
                GameManager.removeInLocation(GameManager.interactibleMap, i, j);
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
        GameManager.entityMap[pc.c.x, pc.c.y] = null;
        GameManager.setInLocation(pc.gameObject, GameManager.entityMap, x, y);
        if (exitAt().x == x && exitAt().y == y)
        {
            tile(x, y, LevelGenerator.levels[area] + "1");
        }
        Host.Run(0.5f);
        return pc;
    }

    TerrainScript tile(int x, int y, string prefab)
    {
        GameManager.removeInLocation(GameManager.terrainMap, x, y);
        GameManager.setInLocation(GameManager.inst(prefab), GameManager.terrainMap, x, y);
        return GameManager.terrainMap[x, y].GetComponent<TerrainScript>();
    }

    static Coordinates exitAt()
    {
        for (int i = 0; i < GameManager.width; i++)
            for (int j = 0; j < GameManager.height; j++)
                if (GameManager.terrainMap[i, j] && GameManager.terrainMap[i, j].GetComponent<ExitTerrain>())
                    return new Coordinates(i, j);
        return new Coordinates(-1, -1);
    }

    static T put<T>(string prefab, int x, int y) where T : Component
    {
        return GameManager.generateNewAIActor(prefab, x, y).GetComponent<T>();
    }

    static Collectible drop(string prefab, int x, int y)
    {
        GameObject o = GameManager.inst(prefab);
        GameManager.setInLocation(o, GameManager.interactibleMap, x, y);
        return o.GetComponent<Collectible>();
    }

    static void swipe(int dx, int dy)
    {
        Vector2 from = new Vector2(300, 480);
        Host.PointerDown(from);
        Host.Frame();
        Host.PointerUp(from + new Vector2(dx, dy) * 120f);
        Host.Run(1f);
    }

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

    static string cell(int x, int y)
    {
        GameObject o = GameManager.ObjectEntityInSpot(new Coordinates(x, y));
        return o ? o.name : "";
    }

    [Fact]
    public void GenerationBuildsEachAreasFloor()
    {
        bool boss = false, visitor = false;
        for (int run = 0; run < 12; run++)
        {
            int area = run / 2;
            GameManager.currentLevel = area;
            GameManager.topLevel = area;
            GameManager.floors = run % 2 * 12;
            pc = startFloor();
            string backout = LevelGenerator.levels[area];
            Coordinates exit = exitAt();
            Assert.True(exit.x == 0 || exit.y == 0 || exit.x == 6 || exit.y == 8);
            Assert.Equal(backout + "Exit", GameManager.terrainMap[exit.x, exit.y].name);
            // The exit is reachable: walking over open tiles and harvestables (which can be cut down).
            HashSet<string> seen = new HashSet<string>();
            Queue<Coordinates> open = new Queue<Coordinates>();
            open.Enqueue(pc.c);
            while (open.Count > 0)
            {
                Coordinates c = open.Dequeue();
                if (!GameManager.isOOB(c) || GameManager.terrainMap[c.x, c.y].GetComponent<TerrainScript>().blocking || !seen.Add(c.x + "," + c.y))
                {
                    continue;
                }
                foreach (Coordinates d in pc.directions)
                {
                    open.Enqueue(c.add(d));
                }
            }
            Assert.Contains(exit.x + "," + exit.y, seen);
            Assert.Contains(GameManager.interactibleMap.Cast<GameObject>(), o => o && o.GetComponent<Harvestable>());
            foreach (GameObject e in GameManager.entityList.Where(e => e.GetComponent<AIEnemyController>()))
            {
                Assert.Contains(e.name, LevelGenerator.monsters[area]);
                boss |= e.GetComponent<AIBossEnemyController>() != null;
            }
            visitor |= GameManager.entityList.Any(e => e.name == "Merchant" || e.name == "Priest" || e.name == "Heretic");
            Assert.Equal(run % 2 == 0 ? LevelGenerator.levelNameProper[area] : "", text("LevelTitle/Inner/Text"));
            Assert.Equal(area, FileHandler.Instance.Load(GameManager.saveId).currentLevel);
            Host.Reset();
            GameManager.player = null;
        }
        Assert.True(boss && visitor);
        noErrors();
    }
}
