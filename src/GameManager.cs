/*
 * Holds the run's shared state in static fields: grid maps for terrain, interactibles, entities
 * and effects, the turn-order entity list, the player object, progress counters and settings.
 * Awake rebuilds the maps for each scene and finds or creates the player, loading saved data by
 * saveId when it exists. It then generates either the rest area, when floors is -1, or a regular
 * level. Start runs afterwards to read preferences into the settings UI, apply queued starting
 * buffs and attach a highlight to the player. tick runs one turn over entityList, terrain
 * countdowns and the player. The placement helpers turn grid cells into world positions by
 * multiplying them by size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Xml.Serialization;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Grid size in cells; Awake allocates every map as width by height, and isInBounds checks
    /// against these values.
    /// </summary>
    public static int width = 7;
    public static int height = 9;

    public static int maxHarvestLevel = 15;
    public static float cameraWidth;
    public static float cameraHeight;
    /// <summary>
    /// World units per grid cell; cell (3,1) is placed at (0.24, 0.08).
    /// </summary>
    public static float size = 0.08f;
    /// <summary>
    /// Key that FileHandler uses to load, delete and identify the run's save; softReset empties it,
    /// so reset deletes the save first.
    /// </summary>
    public static string saveId = string.Empty;

    /// <summary>
    /// A value of -1 makes Awake build the rest area, and 0 makes Start show the level intro; any
    /// other value goes to generateLevel.
    /// </summary>
    public static int floors = 0;
    public static int adviews = 0;
    public static int currentLevel = 0;
    public static int topLevel = 0;
    /// <summary>
    /// When floors is -1 and currentLevel is above this value, Awake loads the win scene instead of
    /// the rest area.
    /// </summary>
    public static int maxLevel = 5;

    public static bool isBattleZone = true;

    public static bool firstVisitToRestPoint = true;

    /// <summary>
    /// Applied to the player once in Start and then replaced with an empty list; Awake also empties
    /// it when a save is loaded, so only new characters receive them.
    /// </summary>
    public static List<Buff> initialBuffs = new List<Buff>();
    public static bool muteSound = false;
    public static bool muteMusic = false;

    public static bool movementModeTap = false;

    /// <summary>
    /// Prefab name under Resources/Prefabs, used only when no save is found.
    /// </summary>
    public static string chosenPlayer = "Player_Blue"; // default player

    public static float sfxVolume = 1f;
    public static float musicVolume = .5f;

    /// <summary>
    /// Every map holds one object per cell; setInLocation writes an object into each cell of its
    /// footprint.
    /// </summary>
    public static GameObject[,] terrainMap;
    public static GameObject[,] interactibleMap;
    public static GameObject[,] entityMap;
    public static GameObject[,] effectMap;
    /// <summary>
    /// List order is turn order in tick; the player is listed but tick skips it and handles it
    /// last.
    /// </summary>
    public static List<GameObject> entityList;
    /// <summary>
    /// Terrain whose tickDown runs once at the end of every full tick.
    /// </summary>
    public static List<GameObject> effectiveTerrain;

    /// <summary>
    /// Kept across scene loads through DontDestroyOnLoad when it is created, which is why Awake
    /// first searches for it by tag.
    /// </summary>
    public static GameObject player;

    public static bool autoPickUp;

    void Start()
    {
        // Needs the object named "Canvas" with a UICanvasController whose settings object carries
        // a SettingsUIController.
        getPrefs();
        if (floors == 0)
        {
            GameObject.Find("Canvas").GetComponent<UICanvasController>().showLevelIntro(currentLevel);
        }
        // The player is reset before the queued buffs are applied, and the save afterwards stores
        // the buffed data.
        player.GetComponent<PlayerController>().reset();
        if (initialBuffs.Count > 0) {
            foreach (Buff b in initialBuffs) {
                b.applyBuff(player.GetComponent<PlayerController>());
            }
            // Replacing the list keeps the buffs from applying again on a later scene's Start.
            initialBuffs = new List<Buff>();
            FileHandler.Instance.Save(player.GetComponent<PlayerController>().getPlayerSaveData());
        }


        
        GameObject.Find("Canvas").GetComponent<UICanvasController>().playerMovementLockedByMenu();
        // Parenting the highlight to the player makes it follow the player's moves.
        GameObject h = GameManager.inst("PlayerHighlight");
        h.transform.position = player.transform.position;
        h.transform.SetParent(player.transform);
        h.GetComponent<TweenEffects>().beginFadeInOut(.6f);
        //make sure we don't have ads just hanging around
        GameObject.Find("Canvas").GetComponent<GoogleAPIController>().destroyAds();
    }

    void Awake()
    {
        
        // inst trims the name at the first "(", so the created object is named "MusicSingleton"
        // and this check finds it next time.
        if (GameObject.Find("MusicSingleton") == null)
        {
            GameManager.inst("MusicSingleton");
        }

        // An orthographic size is half the visible height; a size of 5 with aspect 0.5625 gives 10
        // by 5.625 world units.
        cameraHeight = 2f * Camera.main.orthographicSize;
        cameraWidth = cameraHeight * Camera.main.aspect;

        // Fresh maps on every Awake mean a player carried over from the last scene must be written
        // back into entityMap, which the else branch does.
        terrainMap = new GameObject[width, height];
        interactibleMap = new GameObject[width, height];
        entityMap = new GameObject[width, height];
        effectMap = new GameObject[width, height];
        entityList = new List<GameObject>();
        effectiveTerrain = new List<GameObject>();
        player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
        {
            // A null result means no save for this id, so a new character is placed on a random
            // open cell of the still-empty maps.
            PlayerSaveData psd = FileHandler.Instance.Load(saveId);
            Debug.Log("Save ID is now "+ saveId);
            if (psd == null)
            {
                Debug.Log("PSD IS NULL");
                player = GameManager.inst(chosenPlayer);
                Coordinates newC = getOpenSpot();
                setInLocation(player, entityMap, newC.x, newC.y);
            }
            else
            {
                Debug.Log("PSD IS NOT NULL " + psd.name);
                initialBuffs = new List<Buff>(); // starting buffs are for a new game only
                player = GameManager.inst(psd.name);
                player.GetComponent<PlayerController>().setPlayerData(psd);
            }

            DontDestroyOnLoad(player);

            //get our craft manager
            if (GameObject.Find("CraftManager") == null)
            {
                // Created only together with a new player; the explicit name lets the Find check
                // above match it later.
                GameObject o = GameManager.inst("CraftManager");
                o.name = "CraftManager";
                DontDestroyOnLoad(o);
            }
        }
        else
        {
           
            // Re-registers the surviving player at its stored cell in the new entityMap.
            Coordinates playerC = player.GetComponent<PlayerController>().c;
            entityMap[playerC.x, playerC.y] = player;
            
        }
        // Listing the player keeps it in entityList, where tick skips it and hands its turn to
        // manageTick at the end.
        if (!entityList.Contains(player))
        {
            entityList.Add(player);
        }


        // Rest-area branch: the player's old cell is cleared, and the player is moved to cell
        // (3,1) before the rest area is generated.
        if (floors == -1 && currentLevel <= maxLevel)
        {
            isBattleZone = false;
            entityMap[player.GetComponent<PlayerController>().c.x, player.GetComponent<PlayerController>().c.y] = null;
            setInLocation(player, entityMap, 3, 1);
            GetComponent<LevelGenerator>().generateInnBetween();
            GameObject.Find("Canvas").GetComponent<UICanvasController>().showLevelIntro("Inn Between");
        }
        
        else
        {
            // Past the last level the win scene loads (and resets the run); return skips level
            // generation.
            if (floors == -1 && currentLevel > maxLevel)
            {
                SceneManager.LoadScene("GameWinScene");
                return;
            }

            isBattleZone = true;
            GetComponent<LevelGenerator>().generateLevel(currentLevel, floors);
        }
      


        

        

    }
    /// <summary>
    /// Joins the platform name with the seconds since epochStart in hex and two random hex numbers.
    /// For example, it may produce "SAVE_ID_-Android-…-…-…", which has a doubled separator after
    /// the prefix. Convert.ToInt32 throws OverflowException if the seconds exceed int.MaxValue.
    /// </summary>
    public static String GenerateUniqueId()
    {
        DateTime epochStart = new DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
        double timestamp = (System.DateTime.UtcNow - epochStart).TotalSeconds;
        String uniqueID = "SAVE_ID_" +
               "-" + Application.platform.ToString() +
               "-" + System.String.Format("{0:X}", Convert.ToInt32(timestamp)) +
               "-" + System.String.Format("{0:X}", new System.Random().Next(1000000000)) +
               "-" + System.String.Format("{0:X}", new System.Random().Next(999999999));
        return uniqueID;
    }

    public void getPrefs()
    {
        // A missing key reads as 0, so each flag defaults to false. Mute flags are true for any
        // nonzero value, while autoPickUp and movementModeTap need exactly 1.
        muteMusic = PlayerPrefs.GetInt("MUTE_MUSIC") != 0;
        muteSound = PlayerPrefs.GetInt("MUTE_SOUND") != 0;
        autoPickUp = (PlayerPrefs.GetInt("AUTO_PICKUP") == 1) ? true : false;
        movementModeTap = (PlayerPrefs.GetInt("MOVEMENT_MODE") == 1) ? true : false;
        SettingsUIController s = GameObject.Find("Canvas").GetComponent<UICanvasController>().settings.GetComponent<SettingsUIController>();
        s.setSound(muteSound);
        s.setMusic(muteMusic);
        s.setAutoPickup(autoPickUp);
        s.setMovementMode(movementModeTap);
    }

    public static void reset()
    {
        // The save is deleted before softReset empties saveId.
        FileHandler.Instance.Delete(saveId);
        softReset();
    }
    public static void softReset()
    {
        // Clearing the reference as well makes the next Awake create or load a new player instead
        // of reusing this one.
        Destroy(player);
        saveId =  string.Empty;
        player = null;
        floors = 0;
        currentLevel = 0;
        topLevel = 0;
        adviews = 0;
    }

    public void revivePlayer(int cost)
    {
        // Only an inactive player is revived; gold bottoms out at 0, so 30 gold with a cost of 50
        // leaves 0.
        if (!player.activeSelf)
        {
            player.SetActive(true);
            player.GetComponent<PlayerController>().gold = Mathf.Max(0, player.GetComponent<PlayerController>().gold - cost);
        }
    }

    public static void tapParticles()
    {
        Vector3 pos = Input.mousePosition;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
        GameObject particleObject = GameObject.Find("ClickSystem");
        Vector3 newPos = worldPos;
        // z is set to 0 so the particles sit on the 2D play plane rather than at the camera's
        // depth.
        newPos.z = 0;
        particleObject.transform.position = newPos;
        particleObject.GetComponent<ParticleSystem>().Play();
        
    }
    /// <summary>
    /// Only objects with AIPlayerController join entityList and so get turns, and objects with
    /// AIEnemyController get a Highlight child. The prefab must have an Entity component for
    /// setInLocation. getOpenSpot keeps drawing cells with no retry limit.
    /// </summary>
    public static GameObject generateNewAIActor(string prefab)
    {
        GameObject o = GameManager.inst(prefab);
        if (o.GetComponent<AIPlayerController>() != null)
        {
            entityList.Add(o);
        }
        if (o.GetComponent<AIEnemyController>() != null)
        {
            GameObject h = GameManager.inst("Highlight");
            h.transform.SetParent(o.transform);
            h.transform.localPosition = Vector2.zero;
        }
        Coordinates newC = getOpenSpot();
        GameManager.setInLocation(o, entityMap, newC.x, newC.y);
        return o;
    }
    /// <summary>
    /// Places the actor at (x,y) without checking whether the cell is open, overwriting whatever
    /// entityMap held there.
    /// </summary>
    public static GameObject generateNewAIActor(string prefab, int x, int y)
    {
        GameObject o = GameManager.inst(prefab);
        if (o.GetComponent<AIPlayerController>() != null)
        {
            entityList.Add(o);
        }
        if (o.GetComponent<AIEnemyController>() != null)
        {
            GameObject h = GameManager.inst("Highlight");
            h.transform.SetParent(o.transform);
            h.transform.localPosition = Vector2.zero;
        }
        GameManager.setInLocation(o, entityMap, x, y);
        return o;
    }
    /// <summary>
    /// The width and height parameters here hide the static grid size and describe only the search
    /// region. If no open cell turns up within 20 draws, nothing is created and null is returned.
    /// </summary>
    public static GameObject generateNewAIActor(string prefab, int x, int y, int width, int height)
    {
        Coordinates newC = getOpenSpot(x,y,width, height);
        if (newC != null)
        {
            GameObject o = GameManager.inst(prefab);
            if (o.GetComponent<AIPlayerController>() != null)
            {
                entityList.Add(o);
            }
            if (o.GetComponent<AIEnemyController>() != null)
            {
                GameObject h = GameManager.inst("Highlight");
                h.transform.SetParent(o.transform);
                h.transform.localPosition = Vector2.zero;
            }
            GameManager.setInLocation(o, entityMap, newC.x, newC.y);
            return o;
        }
        return null;
       
    }
   
    /// <summary>
    /// Recursively runs act for each non-player entity in list order, then ticks terrain effects
    /// and the player's tick once index passes the end. The act callback may run later than
    /// checkBuffs and the next entity's turn.
    /// </summary>
    public static void tick(int index)
    {
        if (index < entityList.Count)
        {
            GameObject entity = entityList[index];
            // Null entries and the player are skipped, but they still advance index.
            if (entityList.Count >= index && entityList[index] != null && entityList[index].GetComponent<PlayerController>() == null)
            {
                // The speech and terrain effects run only when act invokes this callback; each
                // speaking type talks with a 15% chance, since Random.value must exceed .85.
                entity.GetComponent<AIPlayerController>().act(() => {
                    
                    if (entity.GetComponent<AIPlayerController>() is AISellerPlayerController)
                    {
                        if (UnityEngine.Random.value > .85f)
                        {
                            GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(entity.transform.position, entity.GetComponent<AISellerPlayerController>().getPhrases(), Color.white, 20, .03f, 1.5f);
                        }

                    }
                    if (entity.GetComponent<AIPlayerController>() is AIPriestPlayerController)
                    {
                        if (UnityEngine.Random.value > .85f)
                        {
                            GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(entity.transform.position, AIPriestPlayerController.getPhrase(), Color.yellow, 20, .03f, 2.5f);
                        }
                    }
                    if (entity.GetComponent<AIPlayerController>() is AIHereticPlayerController)
                    {
                        if (UnityEngine.Random.value > .85f)
                        {
                            GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(entity.transform.position, AIHereticPlayerController.getPhrase(), Color.magenta, 20, .03f, 2.5f);
                        }
                    }
                    if (entity.GetComponent<TerrainEffectorScript>() != null) {
                        entity.GetComponent<TerrainEffectorScript>().effectTerrain();
                    }
                });
                // checkBuffs and the next entity's turn follow at once, without waiting for the
                // callback.
                entity.GetComponent<AIPlayerController>().checkBuffs(0, 1);
                tick(++index);
            }
            else
            {
                tick(++index);
            }
        }
        else
        {
            // Reached once index passes the last entity; recursion depth equals the length of
            // entityList.
            for (int i = 0; i < effectiveTerrain.Count; i++)
            {
                effectiveTerrain[i].GetComponent<TerrainScript>().tickDown();
            }
            // Unity's bool conversion is false both for null and for a destroyed player, so
            // manageTick is skipped in either case.
            if (player)
            {
                player.GetComponent<PlayerController>().manageTick();
            }
            
        }
    }
    public static GameObject inst(string prefab)
    {
        // Loads from the Resources folder path "Prefabs/<prefab>".
        GameObject o = Instantiate(Resources.Load("Prefabs/" + prefab)) as GameObject;
        // Trims at the first "(" only when it is past position 0, so "Orc(Clone)" becomes "Orc".
        o.name = (o.name.IndexOf("(") > 0) ? o.name.Substring(0, o.name.IndexOf("(")) : o.name;
        return o;
    }
    public static Coordinates getOpenSpot(int x, int y, int width, int height)
    {
        Coordinates newC = new Coordinates(-1, -1);
        int iter = 20;
        do
        {
            // Range's upper bound is exclusive for ints, so x=2 with width=3 draws columns 2, 3 or
            // 4; cells outside the grid are rejected by isOpenSpot.
            newC = new Coordinates(UnityEngine.Random.Range(x, x + width), UnityEngine.Random.Range(y, y + height));
            iter--;
        } while (!isOpenSpot(newC) && iter > 0);
        // Re-checking after the loop tells a final success apart from running out of the 20 tries.
        if (!isOpenSpot(newC))
        {
            return null;
        }
        return newC;
    }
    public static Coordinates getOpenSpot()
    {
        Coordinates newC = new Coordinates(-1,-1);
        do
        {
            // Searches the whole grid and ends only when an open cell is drawn.
            newC = new Coordinates(UnityEngine.Random.Range(0, width), UnityEngine.Random.Range(0, height));
        } while (!isOpenSpot(newC));
        return newC;
    }
    /// <summary>
    /// An entity takes precedence over an interactible in the same cell, and terrain is never
    /// returned; c must be inside the grid.
    /// </summary>
    public static GameObject ObjectEntityInSpot(Coordinates c)
    {
        if (entityMap[c.x, c.y] != null)
        {
            return entityMap[c.x, c.y];
        }
        else if (interactibleMap[c.x, c.y] != null)
        {
            return interactibleMap[c.x, c.y];
        }
        return null;

    }

    /// <summary>
    /// True when c is inside the grid.
    /// </summary>
    public static bool isInBounds(Coordinates c)
    {
        return (!(c.x < 0 || c.x >= width || c.y < 0 || c.y >= height));
    }
    public static bool isOpenSpot (Coordinates c)
    {
        
        // isInBounds comes first, and && short-circuits, so the array lookups run only for valid
        // indices; terrain blocks only when its TerrainScript is blocking.
        return isInBounds(c) && interactibleMap[c.x, c.y] == null && entityMap[c.x, c.y] == null && (terrainMap[c.x, c.y] == null || !terrainMap[c.x, c.y].GetComponent<TerrainScript>().blocking);
        
    }
    public static bool isOpenSpot (int x, int y)
    {
        return isOpenSpot(new Coordinates(x, y));
    }

    /// <summary>
    /// Sets the world position from cell times size, stores the cell on the Entity, and writes go
    /// into every cell of its width-by-height footprint, starting at (x,y). The single write before
    /// the loop covers an Entity whose width or height is 0. The footprint must fit inside map, or
    /// indexing throws.
    /// </summary>
    public static void setInLocation(GameObject go, GameObject[,] map, int x, int y)
    {
        go.transform.position = new Vector2(x * GameManager.size, y * GameManager.size);
        go.GetComponent<Entity>().c = new Coordinates(x, y);
        map[x, y] = go;
        for (int i = 0; i < go.GetComponent<Entity>().width; i++)
        {
            for (int j = 0; j < go.GetComponent<Entity>().height; j++)
            {
                map[x + i, y + j] = go;
            }
        }

    }
    public static void setEffectInLocation(string effect, Actor originator, int x, int y, Color color)
    {

        // Plays the sound for known effect names, replaces any effect already in the cell, and
        // turns the sprite toward the target along the dominant axis.
        GameObject g = GameManager.inst(effect);
        switch (effect)
        {
            case "Effect_Explosion":
                MusicSingleton.playSoundOnce("Explosion1");
                break;
            case "Effect_Fairy":
                MusicSingleton.playSoundOnce("Bells7_Fairy");
                break;
            case "Effect_Harvest":
                MusicSingleton.playSoundOnce("bash");
                break;
            case "Effect_Lightning":
                MusicSingleton.playSoundOnce("Laser-Shot-2_Lightning");
                break;
            case "Effect_Slam":
                MusicSingleton.playSoundOnce("bash");
                break;
            case "Effect_Slash":
                MusicSingleton.playSoundOnce("slash");
                break;
            case "Effect_Stab":
                MusicSingleton.playSoundOnce("stab");
                break;
        }
        // The new effect is not in effectMap yet, so only the old one in this cell is destroyed.
        if (effectMap[x, y] != null)
        {
            removeInLocation(effectMap, x, y);
        }
        Vector2 difference = new Vector2(x - originator.c.x, y - originator.c.y);
        // With the originator at (2,2), a target at (2,4) gives a difference of (0,2), which takes
        // the vertical branch and rotates to 90. Ties such as (1,1) also go vertical, and a zero
        // difference gives 270. A target to the right keeps the prefab's own rotation.
        if (Mathf.Abs(difference.x) > Mathf.Abs(difference.y))
        {
            if (difference.x < 0)
            {
                g.transform.eulerAngles = new Vector3(0, 0, 180);
            }
        }
        else
        {
            if (difference.y > 0)
            {
                g.transform.eulerAngles = new Vector3(0, 0, 90);
            }
            else
            {
                g.transform.eulerAngles = new Vector3(0, 0, 270);
            }
        }
        effectMap[x, y] = g;
        g.GetComponent<SpriteRenderer>().color = color;
        g.transform.position = new Vector2(x * GameManager.size, y * GameManager.size);
    }

    public static void removeInLocation(GameObject[,] map, int x, int y)
    {
        // Only cell (x,y) is cleared, so a multi-cell object stays in its other footprint cells.
        if (map[x, y] != null)
        {
            GameObject toDestroy = map[x, y];
            if (entityList.Contains(toDestroy))
            {
                map[x, y] = null;
                entityList.Remove(toDestroy);
                
                Destroy(toDestroy);
            }
            else
            {
                Destroy(map[x, y]);
                map[x, y] = null;
            }
        }else
        {
            // With an empty cell, this removes one null entry from entityList if the list has one.
            if (entityList.Contains(map[x, y]))
            {
                entityList.Remove(map[x, y]);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
