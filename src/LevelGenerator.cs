/*
 * Builds each floor's grid. generateLevel fills GameManager.terrainMap with one level's tiles and
 * sometimes a pattern of variant-3 tiles. It scatters weighted harvestables on
 * GameManager.interactibleMap, places one exit on a border cell, spawns monsters, a possible boss
 * and helper actors, then saves the player's data. generateInnBetween builds the fixed rest area
 * instead, with bar tables, two four-piece tables and a three-cell exit. The static tables are all
 * indexed by the same level number, so levels, levelNameProper, harvestables, monsters and
 * bossRush must keep their rows in the same order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour {
    private void Start() {

    }
    /// <summary>
    /// Tile-set prefix per level index; tiles are requested as this prefix plus 1, 2 or 3, and the
    /// exit as the prefix plus "Exit".
    /// </summary>
    public static string[] levels = new string[] { "Grass", "RedDirt", "Crystal", "Castle", "Sand", "Mystic" };
    /// <summary>
    /// Display names, one per entry of levels at the same index.
    /// </summary>
    public static string[] levelNameProper = new string[] { "Grasslands", "Cinder Canyon", "Crystal Mines", "Abandoned Castle", "Seashore", "Mystic Plateau" };
    /// <summary>
    /// Per level, an ordered list of harvestable names and chances. generateLevel walks a row
    /// adding up the chances until the running total reaches a roll in [0,1], so each entry owns a
    /// consecutive slice. In the first row a roll of 0.30 passes Mossy Rock (total 0.05) and Tree
    /// (0.25) and lands on Berry Tree (0.45). Totals are not forced to 1, and only the part of a
    /// slice at or below 1 can be hit, so order matters.
    /// </summary>
    public static KeyValuePair<string, float>[][] harvestables = new KeyValuePair<string, float>[][] {
            new KeyValuePair<string, float>[] {
                new KeyValuePair<string, float> ( "Mossy Rock", 0.05f),
                new KeyValuePair<string, float> ( "Tree", 0.20f),
                new KeyValuePair<string, float> ( "Berry Tree", 0.20f),
                new KeyValuePair<string, float> ( "Rock", 0.175f),
                new KeyValuePair<string, float> ( "Bush", 0.20f),
                new KeyValuePair<string, float> ( "Mound", 0.125f),
                new KeyValuePair<string, float> ( "Treasure Chest", 0.025f),
                new KeyValuePair<string, float> ( "Lilac Bundle", 0.025f)
            },
            new KeyValuePair<string, float>[] {
                new KeyValuePair<string, float> ( "Flaming Tree", 0.1f),
                new KeyValuePair<string, float> ( "Rock", 0.2f),
                new KeyValuePair<string, float> ( "Copper Rock", 0.25f),
                new KeyValuePair<string, float> ( "Berry Vines", 0.175f),
                new KeyValuePair<string, float> ( "Iron Rock", 0.100f),
                new KeyValuePair<string, float> ( "Minecar", 0.05f),
                new KeyValuePair<string, float> ( "Berry Tree", 0.05f),
                new KeyValuePair<string, float> ( "Meteor", 0.05f),
                new KeyValuePair<string, float> ( "Debris", 0.025f)
            },
            new KeyValuePair<string, float>[] {
                new KeyValuePair<string, float>( "Rock", 0.1f),
                new KeyValuePair<string, float>( "Crystal Rock", 0.2f),
                new KeyValuePair<string, float>( "Copper Rock", 0.1f),
                new KeyValuePair<string, float>( "Bush", 0.1f),
                new KeyValuePair<string, float>( "Iron Rock", 0.2f),
                new KeyValuePair<string, float>( "Gold Rock", 0.01f),
                new KeyValuePair<string, float>( "Silver Coin", 0.04f),
                new KeyValuePair<string, float>( "Berry Vines", 0.1f),
                new KeyValuePair<string, float>( "Debris", 0.05f),
                new KeyValuePair<string, float>( "Treasure Chest", 0.05f),
                new KeyValuePair<string, float>( "Meteor", 0.15f),
            },
            new KeyValuePair<string, float>[] {
                new KeyValuePair<string, float>( "Silver Coin", 0.05f),
                new KeyValuePair<string, float>( "Meteor", 0.1f),
                new KeyValuePair<string, float>( "Berry Box", 0.2f),
                new KeyValuePair<string, float>( "Curtained Wall", 0.2f),
                new KeyValuePair<string, float>( "Debris", 0.2f),
                new KeyValuePair<string, float>( "Atlantis Rock", 0.15f),
                new KeyValuePair<string, float>( "Treasure Chest", 0.075f),
                new KeyValuePair<string, float>( "Nuclear Rock", 0.025f)
            },
            new KeyValuePair<string, float>[] {
                new KeyValuePair<string, float>( "Silver Coin", 0.05f),
                new KeyValuePair<string, float>( "Treasure Chest", 0.05f),
                new KeyValuePair<string, float>( "Gold Rock", 0.05f),
                new KeyValuePair<string, float>( "Debris", 0.05f),
                new KeyValuePair<string, float>( "Seaweed Mass", 0.25f),
                new KeyValuePair<string, float>( "Coral", 0.25f),
                new KeyValuePair<string, float>( "Atlantis Rock", 0.20f),
                new KeyValuePair<string, float>( "Mound", 0.09f),
                new KeyValuePair<string, float>( "Unknown", 0.01f)
            },
            new KeyValuePair<string, float>[] {
                new KeyValuePair<string, float>( "Silver Coin", 0.05f),
                new KeyValuePair<string, float>( "Treasure Chest", 0.05f),
                new KeyValuePair<string, float>( "Unknown", 0.05f),
                new KeyValuePair<string, float>( "Flaming Tree", 0.1f),
                new KeyValuePair<string, float>( "Lilac Bundle", 0.1f),
                new KeyValuePair<string, float>( "Debris", 0.1f),
                new KeyValuePair<string, float>( "Nuclear Rock", 0.075f),
                new KeyValuePair<string, float>( "Berry Vines", 0.05f),
                new KeyValuePair<string, float>( "Meteor", 0.1f),
                new KeyValuePair<string, float>( "Atlantis Rock", 0.1f),
                new KeyValuePair<string, float>( "Berry Box", 0.075f),
                new KeyValuePair<string, float>( "Crystal Rock", 0.1f),
                new KeyValuePair<string, float>( "Gold Rock", 0.05f),
            }
    };
    /// <summary>
    /// Monster names per level. Regular spawns in generateLevel reach higher indices as floorNum
    /// grows, and the last entry of each row is spawned only by the boss roll.
    /// </summary>
    public static string[][] monsters = new string[][] {
            new string[]{ "Living Helmet", "Slime", "Goblin", "Will O Wisp", "Were Beast", "Many Eyed Giant" },
            new string[]{ "Orc", "Mandrake", "Were Beast", "Harpy", "Killer Hummingbird", "Demon Cat",  "Protector Lion"},
            new string[]{ "Demon Cat", "Were Beast", "Gloom Plant", "Dark Sage", "Blue Demon", "Golem", "Skeleton", "Lava Goat Demon" },
            new string[]{ "Dark Sage", "Satyr", "Magus", "Red Demon", "Decapitated King", "Centaur", "Wyvern", "Lightning Beast Xolotl" },
            new string[]{ "Blue Demon", "Anemone", "Toad Warrior", "Siren", "Demon Shark", "Ancient Axolotyl" },
            new string[]{ "Magus", "Toad Warrior", "Tengu", "Gryphon", "Paper Man", "Cerberus", "Wyvern", "Phoenix" },
    };
    /// <summary>
    /// One name per level, in the same order as levels.
    /// </summary>
    public static string[] bossRush = new string[] { "Apocalypse Horseman", "Nue", "Manticore", "Mad King Lear", "Kraken", "Reaper of Death"};
    /// <summary>
    /// Set at the start of every generateLevel call to the five patterns below, in that order. A
    /// pattern lists grid cells that get the tile set's variant 3 instead of a random 1 or 2. Cells
    /// beyond GameManager.width or GameManager.height are never visited, so they have no effect.
    /// </summary>
    public Coordinates[][] variations;
    /// <summary>
    /// Columns 2 to 4 in rows 0 to 2 and rows 6 to 8, leaving rows 3 to 5 open between two blocks.
    /// </summary>
    public Coordinates[] vertical = new Coordinates[] {
        new Coordinates(2, 0), new Coordinates(2,1), new Coordinates(2,2), new Coordinates(2, 6), new Coordinates(2,7), new Coordinates(2,8),
        new Coordinates(3, 0), new Coordinates(3,1), new Coordinates(3,2), new Coordinates(3, 6), new Coordinates(3,7), new Coordinates(3,8),
        new Coordinates(4, 0), new Coordinates(4,1), new Coordinates(4,2), new Coordinates(4, 6), new Coordinates(4,7), new Coordinates(4,8)
    };
    /// <summary>
    /// Rows 3 to 5 in columns 0, 1, 5 and 6, leaving columns 2 to 4 open between two blocks.
    /// </summary>
    public Coordinates[] horizontal = new Coordinates[] {
        new Coordinates(0,3), new Coordinates(1,3), new Coordinates(5,3), new Coordinates(6,3),
        new Coordinates(0,4), new Coordinates(1,4), new Coordinates(5,4), new Coordinates(6,4),
        new Coordinates(0,5), new Coordinates(1,5), new Coordinates(5,5), new Coordinates(6,5)
    };
    /// <summary>
    /// A diamond of 13 cells centred on (3,4): a five-wide middle row, three-wide rows above and
    /// below it, and single cells at (3,2) and (3,6).
    /// </summary>
    public Coordinates[] circle = new Coordinates[] {
                               new Coordinates(1,4), new Coordinates(2,4), new Coordinates(3,4), new Coordinates(4,4), new Coordinates(5,4),
                               new Coordinates(2,3), new Coordinates(3,3), new Coordinates(4,3),
                               new Coordinates(2,5), new Coordinates(3,5), new Coordinates(4,5),
                               new Coordinates(3,2),
                               new Coordinates(3,6),
    };
    /// <summary>
    /// Two five-cell plus shapes, centred on (2,3) and (4,6).
    /// </summary>
    public Coordinates[] twoCircles = new Coordinates[] { new Coordinates(2,2), new Coordinates(2,3), new Coordinates(2,4), new Coordinates(1,3), new Coordinates(3,3), new Coordinates(4,6), new Coordinates(4,5), new Coordinates(4,7), new Coordinates(3,6), new Coordinates(5,6) };
    /// <summary>
    /// Two 2x2 blocks, one covering x 4-5 and y 1-2, the other x 1-2 and y 6-7.
    /// </summary>
    public Coordinates[] twoSquares = new Coordinates[] { new Coordinates(4,2), new Coordinates(4,1), new Coordinates(5,1), new Coordinates(5,2), new Coordinates(1,6), new Coordinates(2,6), new Coordinates(1,7), new Coordinates(2,7) };
    /// <summary>
    /// Lays the rest area: InnBetween1 or InnBetween2 floor on every cell, bar tables, two
    /// four-piece tables and exits. Actors and music are added only on the first visit, which then
    /// clears GameManager.firstVisitToRestPoint.
    /// </summary>
    public void generateInnBetween() {
        string tileSet = "InnBetween";
        bool alternate = false;
        for(int i = 0; i < GameManager.width; i++) {
            for(int j = 0; j < GameManager.height; j++) {
                // Random.Range with ints excludes its upper bound, so this picks variant 1 or 2.
                GameObject tile = GameManager.inst(tileSet + UnityEngine.Random.Range(1, 3));
                GameManager.setInLocation(tile, GameManager.terrainMap, i, j);
                // The flag flips on every cell and carries over from one column to the next. With
                // an odd height the alphas 0.65 and 0.8 form a checkerboard. With an even height
                // every column starts the same way, so each row keeps one alpha and they form
                // horizontal bands.
                tile.GetComponent<SpriteRenderer>().color = !alternate ? new Color(1, 1, 1, 0.65f) : new Color(1, 1, 1, 0.8f);
                alternate = !alternate;
                // Bar tables fill the second row from the top, skipping the first and last
                // columns.
                if (j == GameManager.height - 2 && i != 0 && i != GameManager.width - 1) {
                    GameObject go = GameManager.inst("BarTable");
                    GameManager.setInLocation(go, GameManager.interactibleMap, i, j);
                }
            }
        }
        {
            // The first table spans cells (1,2) to (2,3) and the second spans (4,4) to (5,5). The
            // Top pieces sit one row above the Bottom pieces, and the Right pieces one column
            // right of the Left pieces.
            GameObject piece = GameManager.inst("TableTopLeft");
            GameManager.setInLocation(piece, GameManager.interactibleMap, 1, 3);
        }
        {
            GameObject piece = GameManager.inst("TableTopRight");
            GameManager.setInLocation(piece, GameManager.interactibleMap, 2, 3);
        }
        {
            GameObject piece = GameManager.inst("TableBottomLeft");
            GameManager.setInLocation(piece, GameManager.interactibleMap, 1, 2);
        }
        {
            GameObject piece = GameManager.inst("TableBottomRight");
            GameManager.setInLocation(piece, GameManager.interactibleMap, 2, 2);
        }
        {
            GameObject piece = GameManager.inst("TableTopLeft");
            GameManager.setInLocation(piece, GameManager.interactibleMap, 4, 5);
        }
        {
            GameObject piece = GameManager.inst("TableTopRight");
            GameManager.setInLocation(piece, GameManager.interactibleMap, 5, 5);
        }
        {
            GameObject piece = GameManager.inst("TableBottomLeft");
            GameManager.setInLocation(piece, GameManager.interactibleMap, 4, 4);
        }
        {
            GameObject piece = GameManager.inst("TableBottomRight");
            GameManager.setInLocation(piece, GameManager.interactibleMap, 5, 4);
        }
        // Three exit pieces on the bottom row at x = 2, 3 and 4, placed on the interactible map
        // rather than the terrain map.
        for (int i = 2; i < 5; i++) {
            GameObject exit = GameManager.inst(tileSet + "Exit");
            GameManager.setInLocation(exit, GameManager.interactibleMap, i, 0);
        }
        // Actor spawns and music run only on this visit; the flag is cleared right after, so later
        // calls skip both.
        if (GameManager.firstVisitToRestPoint) {
            // These actors get the arguments 0, 0, width and height - 2, while the Bartender gets
            // the two numbers 3 and 8.
            GameManager.generateNewAIActor("Merchant", 0, 0, GameManager.width, GameManager.height - 2);
            GameManager.generateNewAIActor("Heretic", 0, 0, GameManager.width, GameManager.height - 2);
            GameManager.generateNewAIActor("Priest", 0, 0, GameManager.width, GameManager.height - 2);            
            GameManager.generateNewAIActor("Bartender", 3,  8);
            GameManager.generateNewAIActor("Damsel", 0, 0, GameManager.width, GameManager.height - 2);
            GameManager.firstVisitToRestPoint = false;
            MusicSingleton.playAudio("Fishbowl-Romance_Bar");
        }

        
        Debug.Log("Save ID is now " + GameManager.saveId);
    }
    /// <summary>
    /// Builds a combat floor for levels[levelNum] in a fixed order. Terrain and harvestables are
    /// laid for every cell first. Then the exit is placed, and its search reads the finished
    /// terrainMap. Spawns and music follow, and the save runs last.
    /// </summary>
    public void generateLevel(int levelNum, int floorNum) {
        // Assigned here because a C# field initializer cannot read other instance fields; this
        // order fixes each pattern's index.
        variations = new Coordinates[][]{ vertical, horizontal, circle, twoCircles, twoSquares };

        string tileSet = levels[levelNum];
        bool alternate = false;
        // Empty by default, so the membership test below matches no cell on the roughly two thirds
        // of floors that get no pattern.
        Coordinates[] variationUsed = new Coordinates[] { };

        // 33% of floors use one of the five patterns, each equally likely.
        if (UnityEngine.Random.value < 0.33f) {
            variationUsed = variations[UnityEngine.Random.Range(0, variations.Length)];
        }
        for(int i = 0; i < GameManager.width; i++) {
            for(int j = 0; j < GameManager.height; j++) {
                GameObject tile = GameManager.inst(tileSet + UnityEngine.Random.Range(1, 3));
                Coordinates coor = new Coordinates(i, j);
                // Pattern cells swap the random tile for variant 3 and never get a harvestable.
                if (Coordinates.existsInArray(variationUsed, coor)) {
                    Destroy(tile);
                    tile = GameManager.inst(tileSet + "3");
                } else if (!tile.name.Contains("Exit") && GameManager.isOpenSpot(i,j)) {
                    if (UnityEngine.Random.value < 0.3f) {
                        GameObject harvestable = null;
                        float probRead = 0;
                        float rand = UnityEngine.Random.value;
                        // Cumulative walk over this level's row, as traced at harvestables; the
                        // break keeps the first entry whose running total reaches the roll.
                        foreach (KeyValuePair<string, float> kvp in harvestables[levelNum]) {
                            probRead += kvp.Value;
                            if (rand <= probRead) {
                                harvestable = GameManager.inst(kvp.Key);
                                break;
                            }
                        }
                        GameManager.setInLocation(harvestable, GameManager.interactibleMap, i, j);
                    }
                }

                // Placed before the variant-3 check, so startPosition below is read after
                // placement.
                GameManager.setInLocation(tile, GameManager.terrainMap, i, j);
                // Only for Grass and Sand, judged by the lower-cased tile-set name. A variant-3
                // tile gets a second variant-3 copy at the same position, which LeanTween fades to
                // alpha 0.75 over 0.2 seconds. The placed tile records its position and starts
                // shiftEffect.
                if (tile.name.Equals(tileSet + "3")) {
                    if (tileSet.ToLower().Contains("grass") || tileSet.ToLower().Contains("sand")) {
                        GameObject grass = GameManager.inst(tileSet + "3");
                        grass.transform.position = tile.transform.position;
                        LeanTween.alpha(grass, 0.75f, 0.2f);
                        tile.GetComponent<TerrainScript>().startPosition = tile.transform.position;
                        tile.GetComponent<TerrainScript>().shiftEffect();
                    }
                }
                // Same alternating alpha as generateInnBetween; variant-3 tiles get it too, after
                // their extra effects.
                tile.GetComponent<SpriteRenderer>().color = !alternate ? new Color(1, 1, 1, 0.65f) : new Color(1, 1, 1, 0.8f);
                alternate = !alternate;
            }
        }
        {
            // One exit object is reused across all attempts. Each attempt only resets its rotation
            // and exitDirection, so the values from the accepted attempt are the ones kept.
            GameObject exit = GameManager.inst(tileSet + "Exit");
            {
                PlayerController player = GameManager.player.GetComponent<PlayerController>();
                Coordinates coor = new Coordinates(-1, -1);
                // Retries until it draws a border cell that is not player.c and whose terrain is
                // not blocking.
                while (true) {
                    coor = new Coordinates(-1, -1);
                    float ran = UnityEngine.Random.value;
                    // Each quarter of the roll picks one edge. Above 0.75 gives the left column
                    // (rotation 180, direction (-1,0)). Above 0.5 gives the right column (0,
                    // (1,0)), above 0.25 the top row (90, (0,1)), and otherwise the bottom row
                    // (270, (0,-1)).
                    if (ran > 0.75f) {
                        coor.x = 0;
                        exit.transform.eulerAngles = new Vector3(0, 0, 180);
                        exit.GetComponent<ExitTerrain>().exitDirection = new Coordinates(-1, 0);
                    } else if (ran > 0.5f) {
                        coor.x = GameManager.width - 1;
                        exit.transform.eulerAngles = new Vector3(0, 0, 0);
                        exit.GetComponent<ExitTerrain>().exitDirection = new Coordinates(1, 0);
                    } else if (ran > 0.25f) {
                        coor.y = GameManager.height - 1;
                        exit.transform.eulerAngles = new Vector3(0, 0, 90);
                        exit.GetComponent<ExitTerrain>().exitDirection = new Coordinates(0, 1);
                    } else {
                        coor.y = 0;
                        exit.transform.eulerAngles = new Vector3(0, 0, 270);
                        exit.GetComponent<ExitTerrain>().exitDirection = new Coordinates(0, -1);
                    }

                    // Whichever axis the edge fixed, the other axis is rolled; coor starts afresh on
                    // each attempt, so no value from an earlier edge is kept.
                    if (coor.x == 0 || coor.x == GameManager.width - 1) {
                        // Example: with ran = 0.9 coor is (0,-1), so y is rolled from 0 to height
                        // - 1. For the top row coor is (-1, height - 1): the first test fails on x
                        // = -1, and x is rolled instead.
                        coor.y = UnityEngine.Random.Range(0, GameManager.height);
                    } else if (coor.y == 0 || coor.y == GameManager.height - 1) {
                        coor.x = UnityEngine.Random.Range(0, GameManager.width);
                    }

                    // A cell equal to player.c is rejected before the terrain is looked at.
                    if (coor.x == player.c.x && coor.y == player.c.y) {
                        continue;
                    }

                    // Only non-blocking terrain accepts the exit. Rolled cells are always in
                    // range, since each axis is either an edge index or drawn below width or
                    // height.
                    if (!GameManager.terrainMap[coor.x, coor.y].GetComponent<TerrainScript>().blocking) {
                        break;
                    }
                }
                // The chosen cell's terrain is swapped for the exit, and any harvestable there is
                // cleared, so nothing sits on the exit.
                GameManager.removeInLocation(GameManager.terrainMap, coor.x, coor.y);
                GameManager.setInLocation(exit, GameManager.terrainMap, coor.x, coor.y);
                GameManager.removeInLocation(GameManager.interactibleMap, coor.x, coor.y);
                // Once the floor is built, the terrain under player.c is checked, and
                // Weapon.Teleport is called if it is blocking.
                if (GameManager.terrainMap[player.c.x, player.c.y].GetComponent<TerrainScript>().blocking) {
                    Weapon.Teleport();
                }
                // Random.Range excludes its upper bound, so the count runs from levelNum up to
                // min(3 + levelNum, (floorNum + levelNum) times a factor in [0.5, 1.5],
                // truncated). Example: levelNum 1, floorNum 4 and factor 1.0 give min(4, 5) = 4,
                // so Range(1, 5) yields 1 to 4. levelNum 0 with floorNum 0 gives Range(0, 1),
                // which is 0.
                int howMany = UnityEngine.Random.Range(levelNum, 1 + Mathf.Min(3 + levelNum, (int)((floorNum + levelNum) * (UnityEngine.Random.value + 0.5f))));
                for (int i = 0; i < howMany; i++) {
                    // Unity returns the lower bound when both bounds are equal. For the six-name
                    // Grass row and floorNum 4, index1 is 0 to 3 and the second bound is 2. So
                    // index1 = 0 gives index2 0 or 1, and index1 = 3 gives 3. For floorNum of zero
                    // or more, index2 stays below the row's last index.
                    int index1 = UnityEngine.Random.Range(0, Mathf.Min(floorNum, monsters[levelNum].Length - 1));
                    int index2 = UnityEngine.Random.Range(index1, Mathf.Max(index1, (int)(Mathf.Min(monsters[levelNum].Length - 1, floorNum / 2.0f))));
                    GameManager.generateNewAIActor(monsters[levelNum][index2]);
                }
                // The boss chance is 1 - v and uses GameManager.floors, not floorNum. floors 0
                // gives v = 1.0 and no boss, 10 gives v = 0.8 (20%), and 20 gives v = 0.6 (40%);
                // past 20 the chance keeps rising.
                float v = 0.6f + 0.4f * ((20f - GameManager.floors) / 20f);
                if (UnityEngine.Random.value > v) {
                    iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.033f, 0.033f, 0), 0.66f);
                    // The boss is the last name in this level's row, which the regular spawns
                    // above never pick. The final-battle track plays only when
                    // GameManager.currentLevel equals GameManager.maxLevel.
                    GameManager.generateNewAIActor(monsters[levelNum][monsters[levelNum].Length - 1]);
                    MusicSingleton.playAudio(GameManager.currentLevel != GameManager.maxLevel ? "Arcade-Drama2_Overworld_With_Boss" : "Into-Battle_Final_Battle");
                } else {
                    MusicSingleton.playAudio("Arcade-Drama_Overworld");
                }
                // Independent helper rolls: a Merchant 25% of the time, and 70% of the time one of
                // Heretic or Priest, 35% each overall.
                if (UnityEngine.Random.value < 0.25f) {
                    GameManager.generateNewAIActor("Merchant");
                }
                if (UnityEngine.Random.value < 0.7f) {
                    if (UnityEngine.Random.value < 0.5f) {
                        GameManager.generateNewAIActor("Heretic");
                    } else {
                        GameManager.generateNewAIActor("Priest");
                    }
                }
                // Saving comes last, after every spawn and music choice for this floor.
                FileHandler.Instance.Save(GameManager.player.GetComponent<PlayerController>().getPlayerSaveData());
            }
        }
    }
    void Update() {

    }
}
