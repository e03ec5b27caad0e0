/*
 * Helpers drive the scenes through Host: clicks and taps each followed by a run of simulated time,
 * Escape presses, and reads of Text components and of the MusicSingleton's two audio sources. The
 * first source plays the music track and the second plays one-shot sounds such as the button
 * sound. Tests start from the title, a tapped title or a started floor. restart copies the saved
 * files to a new folder, points GAME_DATA_PATH at it, resets Host and clears GameManager's
 * statics, so only what was written to disk carries over. Each test ends with noErrors.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title screen, save slots, settings, continuing, sounds and the other scenes, played through
/// the scenes' own buttons, and the save, settings and ad rules they rest on.
/// </summary>
public class TitleTests : GameTest
{
    /// <summary>
    /// Both paths are under Menu0: the list of save slots and the details panel for the chosen
    /// slot.
    /// </summary>
    const string Slots = "Canvas/Menu0/SaveMenuInner", Details = "Canvas/Menu0/SaveDetailsInner";

    /// <summary>
    /// GameObject.Find returns null for an absent or inactive object, so this throws when the path
    /// is not on screen.
    /// </summary>
    static string text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Returns Host.Click's result, which tests use to tell an accepted click from a refused one.
    /// The clock runs after either result, by default for half a second, so transitions can finish.
    /// </summary>
    static bool click(string path, float wait = 0.5f)
    {
        bool ok = Host.Click(path);
        Host.Run(wait);
        return ok;
    }

    /// <summary>
    /// Press and release land on separate frames, and the following second lets a move or harvest
    /// play out.
    /// </summary>
    static void tap(Vector2 screen)
    {
        Host.PointerDown(screen);
        Host.Frame();
        Host.PointerUp(screen);
        Host.Run(1f);
    }

    /// <summary>
    /// Cell (x, y) is at world (x*size, y*size, 0); with size s, cell (3, 4) is world (3s, 4s, 0),
    /// projected to the screen by the main camera.
    /// </summary>
    static Vector2 cell(int x, int y) => Camera.main.WorldToScreenPoint(new Vector3(x * GameManager.size, y * GameManager.size, 0));

    /// <summary>
    /// One label per child of the slot list in order, so a New Game slot shows as the last entry.
    /// </summary>
    static string[] slots() => GameObject.Find(Slots).transform.Cast<Transform>().Select(t => t.GetComponentInChildren<Text>().text).ToArray();

    static AudioSource[] audio() => GameObject.Find("MusicSingleton").GetComponents<AudioSource>();

    static string track() => audio()[0].clip.name;

    /// <summary>
    /// Serialising both save snapshots with XmlSerializer lets them be compared as whole strings.
    /// </summary>
    static string xml(PlayerSaveData psd)
    {
        StringWriter w = new StringWriter();
        new XmlSerializer(typeof(PlayerSaveData)).Serialize(w, psd);
        return w.ToString();
    }

    /// <summary>A new game from the slot, with the first class and look, to the buff menu.</summary>
    static void toBuffs(string slot)
    {
        click(slot);
        click(Details + "/Image/NextButton", 1.5f);
        click("Canvas/Menu1/PlayButton", 1.5f);
        click("Canvas/Menu2/NextButton", 1.5f);
    }

    /// <summary>Escape, the phone's back button, steps back through the title's menus.</summary>
    static void escape(int menus)
    {
        for (int i = 0; i < menus; i++)
        {
            Host.Key(KeyCode.Escape);
            Host.Run(1.5f);
        }
    }

    /// <summary>A first launch: the title, then a tap to begin opens the save list.</summary>
    void begin()
    {
        title();
        tap(new Vector2(300, 480));
        Host.Run(0.5f);
    }

    /// <summary>The gameplay menu's Title button, confirmed; a tap if the title still waits for one.</summary>
    void toTitle()
    {
        click("Canvas/TopNav/TopNavInner/MenuButton");
        click("Canvas/MainMenu/MainMenuInner/TitleButton");
        click("Canvas/MiscMenu/MiscMenuInner/YesButton", 1f);
        tap(new Vector2(300, 480));
        Host.Run(0.5f);
    }

    /// <summary>The program starts again: nothing kept but the files, read from a new folder.</summary>
    void restart(string name)
    {
        // The files are copied, not moved, so the earlier folder stays as it was.
        string to = Path.Combine(dataPath, name);
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(Application.persistentDataPath))
        {
            File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        }
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", to);
        Host.Reset();
        // These statics are set back by hand so settings and the current run can only come back
        // from the copied files. Setting tapBegin to false puts the title back to waiting for its
        // tap.
        GameManager.player = null;
        GameManager.saveId = string.Empty;
        GameManager.floors = GameManager.currentLevel = GameManager.topLevel = 0;
        GameManager.muteMusic = GameManager.muteSound = GameManager.autoPickUp = GameManager.movementModeTap = false;
        TitleSceneController.tapBegin = false;
    }

    [Fact]
    public void TitleMenusClassesLooksBuffsAndEscape()
    {
        begin();
        // A fresh data folder has no saves, so the list holds only New Game.
        Assert.Equal(new[] { "New Game" }, slots());
        click(Slots + "/SaveFile");
        Assert.Equal("Start a brand new game from Square One!", text(Details + "/Text"));
        click(Details + "/Image/NextButton", 1.5f);
        Assert.Equal("New Game", text("Canvas/Menu1/PlayButton/Text"));
        click("Canvas/Menu1/PlayButton", 1.5f);
        // Clicking all four classes in turn leaves the last one, Dragoon, chosen with its default
        // look.
        foreach (string c in new[] { "Knight", "Templar", "Ranger", "Dragoon" })
        {
            click("Canvas/Menu2/CharSelect1/" + c);
            Assert.StartsWith(c.ToUpper() + " class.", text("Canvas/Menu2/CharacterDesc"));
        }
        Assert.Equal("Player_Dragoon", GameManager.chosenPlayer);
        // The chosen name combines class and look, so Ranger with Look2 gives Player_Ranger_Olive.
        click("Canvas/Menu2/CharSelect1/Ranger");
        click("Canvas/Menu2/CharSelect2/Look2");
        Assert.Equal("Player_Ranger_Olive", GameManager.chosenPlayer);
        click("Canvas/Menu2/NextButton", 1.5f);
        string[] buffs = Enumerable.Range(0, 4).Select(i => text("Canvas/Menu3/BuffGroup1/Buff" + i + "/Text")).ToArray();
        Assert.All(buffs, b => Assert.NotEmpty(b.Trim()));
        // The first pick in a group is taken and a second pick in the same group is refused, so
        // initialBuffs holds only Buff2's text.
        Assert.True(click("Canvas/Menu3/BuffGroup1/Buff2"));
        Assert.False(click("Canvas/Menu3/BuffGroup1/Buff0"));
        Assert.Equal(buffs[2], GameManager.initialBuffs.Single().ToString());
        // Back through the tutorial, the group is offered afresh and its one pick replaces the first.
        escape(2);
        click("Canvas/Menu1/TutorialButton", 1.5f);
        click("Canvas/ReturnButton", 3f);
        click("Canvas/Menu1/PlayButton", 1.5f);
        click("Canvas/Menu2/NextButton", 1.5f);
        Assert.True(click("Canvas/Menu3/BuffGroup1/Buff0"));
        Assert.Equal(text("Canvas/Menu3/BuffGroup1/Buff0/Text"), GameManager.initialBuffs.Single().ToString());

        // Each Escape steps back one menu without quitting. At Menu0 the next Escape calls quit,
        // which is checked after one frame.
        foreach (string menu in new[] { "Menu2", "Menu1", "Menu0" })
        {
            Host.Key(KeyCode.Escape);
            Host.Run(1.5f);
            Assert.True(GameObject.Find("Canvas/" + menu) != null, menu);
            Assert.False(Application.quitCalled);
        }
        Host.Key(KeyCode.Escape);
        Host.Frame();
        Assert.True(Application.quitCalled);
        noErrors();
    }

    [Fact]
    public void SaveSlotsListDetailsDeleteAndAtMostSix()
    {
        // Two runs are saved by starting floors, a Knight then a Dragoon, and the list shows them
        // in that order ahead of New Game.
        startFloor("Player_Blue");
        toTitle();
        PlayerController dragoon = startFloor("Player_Dragoon_Red");
        toTitle();
        Assert.Equal(new[] { "Continue with Knight", "Continue with Dragoon", "New Game" }, slots());

        click(Slots + "/SaveFile");
        // Details show class, area and floor, gold, and current/max health, one per line.
        Assert.Equal("Knight\nGrasslands, Floor 1\nGold: 0\nHealth: 30/30", text(Details + "/Text"));
        // Delete removes the save from disk, so only the Dragoon's file is left, and the panel
        // falls back to its prompt.
        click(Details + "/Image/DeleteButton");
        Assert.Equal(new[] { "Continue with Dragoon", "New Game" }, slots());
        Assert.Equal("Choose a save slot.", text(Details + "/Text"));
        Assert.Equal("Player_Dragoon_Red", FileHandler.Instance.LoadAll().list.Single().name);

        // A new slot's details offer no Delete.
        click(Slots + "/SaveFile[1]");
        Assert.Null(GameObject.Find(Details + "/Image/DeleteButton"));

        // More runs, saved the way a floor saves them: at six there is no New Game slot.
        string id = GameManager.saveId;
        // Each pass saves the Dragoon under a new id (id2 to id6), empties saveId and reloads the
        // title, with n being the number of saves. At n=5 there are six slots, the last being New
        // Game; at n=6 all six slots are saves.
        for (int n = 2; n <= 6; n++)
        {
            GameManager.saveId = id + n;
            FileHandler.Instance.Save(dragoon.getPlayerSaveData());
            GameManager.saveId = string.Empty;
            title();
            Host.Run(1.5f);
            Assert.Equal(n < 6 ? n + 1 : 6, slots().Length);
            Assert.Equal(n < 6, slots().Last() == "New Game");
        }
        noErrors();
    }

    [Fact]
    public void SuperiorBuffsUnlockByAdAndRetryAfterAFailedAd()
    {
        // With GAME_ADS_FAIL set, the ad fails: the button offers a retry and BuffGroup2 stays
        // hidden.
        Environment.SetEnvironmentVariable("GAME_ADS_FAIL", "1");
        begin();
        toBuffs(Slots + "/SaveFile");
        const string unlock = "Canvas/Menu3/UnlockBuffGroup/UnlockButton";
        Assert.Equal("Unlock superior buffs", text(unlock + "/Text"));
        Assert.True(click(unlock, 3.5f));
        Assert.Equal("Could not load ad. Try again?", text(unlock + "/Text"));
        Assert.Null(GameObject.Find("Canvas/Menu3/BuffGroup2"));

        // Once the variable is cleared, the retry shows Loading ad... right after the click. One
        // second later the unlock group is gone and BuffGroup2 is shown.
        Environment.SetEnvironmentVariable("GAME_ADS_FAIL", null);
        Assert.True(click(unlock, 0f));
        Assert.Equal("Loading ad...", text(unlock + "/Text"));
        Host.Run(1f);
        Assert.Null(GameObject.Find("Canvas/Menu3/UnlockBuffGroup"));
        string[] superior = Enumerable.Range(0, 4).Select(i => text("Canvas/Menu3/BuffGroup2/Buff" + i + "/Text")).ToArray();
        Assert.All(superior, b => Assert.NotEmpty(b.Trim()));
        // One pick in each group.
        Assert.True(click("Canvas/Menu3/BuffGroup2/Buff1"));
        Assert.False(click("Canvas/Menu3/BuffGroup2/Buff3"));
        // A pick in each group is allowed. The superior pick came first, so it sits at index 0 and
        // the count is two.
        Assert.True(click("Canvas/Menu3/BuffGroup1/Buff0"));
        Assert.Equal(superior[1], GameManager.initialBuffs[0].ToString());
        Assert.Equal(2, GameManager.initialBuffs.Count);
        // The run's first save holds what the buffs gave.
        click("Canvas/Menu3/StartButton", 3f);
        // Seven values from the live controller and from the file under the current saveId must
        // match in order.
        PlayerSaveData now = GameManager.player.GetComponent<PlayerController>().getPlayerSaveData();
        PlayerSaveData saved = FileHandler.Instance.Load(GameManager.saveId);
        Assert.Equal(new[] { now.buffs.Count, now.gold, now.baseAtk, now.baseDef, now.baseAcc, now.baseMaxHP, now.baseHarvestPower },
            new[] { saved.buffs.Count, saved.gold, saved.baseAtk, saved.baseDef, saved.baseAcc, saved.baseMaxHP, saved.baseHarvestPower });
        noErrors();
    }

    [Fact]
    public void SettingsOnTheTitleAreStoredKeptAfterARestartAndApplied()
    {
        title();
        click("Canvas/SettingsButton");
        Assert.Equal(new[] { "Sound: On", "Music: On", "Auto Pickup: Off", "Movement: Swipe" },
            new[] { "Sound", "Music", "AutoPickup", "MovementMode" }.Select(b => text("Canvas/Settings/" + b + "/Text")));
        // Before any click, the sound source has played nothing.
        Assert.Null(audio()[1].lastOneShot);
        // Muting sound silences that click. Unmuting plays the button sound, and the music source
        // stays unmuted until its own toggle.
        click("Canvas/Settings/Sound");
        Assert.True(audio()[1].mute);
        Assert.Null(audio()[1].lastOneShot);
        click("Canvas/Settings/Sound");
        Assert.Equal("button", audio()[1].lastOneShot.name);
        Assert.False(audio()[0].mute);
        click("Canvas/Settings/Music");
        Assert.True(audio()[0].mute);
        // Auto pickup and movement flip from Off and Swipe to On and Tap.
        click("Canvas/Settings/AutoPickup");
        click("Canvas/Settings/MovementMode");
        click("Canvas/Settings/Close");
        Assert.Null(GameObject.Find("Canvas/Settings"));

        // After restart, music is muted as soon as the title loads and the toggles are back in the
        // statics that restart cleared, so they were read from the copied files.
        restart("again");
        title();
        Assert.True(audio()[0].mute);
        click("Canvas/SettingsButton");
        Assert.Equal(new[] { "Sound: On", "Music: Off", "Auto Pickup: On", "Movement: Tap" },
            new[] { "Sound", "Music", "AutoPickup", "MovementMode" }.Select(b => text("Canvas/Settings/" + b + "/Text")));
        Assert.True(GameManager.autoPickUp && GameManager.movementModeTap && !GameManager.muteSound);
        noErrors();
    }

    [Fact]
    public void SettingsInAFloorTapToMoveAndAutoPickup()
    {
        PlayerController pc = startFloor();
        click("Canvas/TopNav/TopNavInner/MenuButton");
        click("Canvas/MainMenu/MainMenuInner/SettingsButton");
        // Tap movement and auto pickup are turned on from the floor's own menu, then both menus
        // are closed before tapping the board.
        click("Canvas/Settings/MovementMode");
        click("Canvas/Settings/AutoPickup");
        click("Canvas/Settings/Close");
        click("Canvas/MainMenu/MainMenuInner/CloseButton");

        // An open cell sharing a row or column with the player, within range 1; one tap on it
        // moves the player there.
        Coordinates to = pc.getAdjacentCoords(1).First(c => GameManager.isOpenSpot(c) && (c.x == pc.c.x || c.y == pc.c.y));
        tap(cell(to.x, to.y));
        Assert.Equal((to.x, to.y), (pc.c.x, pc.c.y));

        // A rock next to the player, harvested at the top level: its stone goes straight to the bag.
        pc.harvestLevel = GameManager.maxHarvestLevel;
        Coordinates at = pc.getAdjacentCoords(1).First(c => GameManager.isOpenSpot(c) && (c.x == pc.c.x || c.y == pc.c.y));
        GameObject rock = GameManager.inst("Rock");
        GameManager.setInLocation(rock, GameManager.interactibleMap, at.x, at.y);
        // Up to ten taps, stopping once the rock is destroyed: a destroyed Unity object converts
        // to false.
        for (int i = 0; i < 10 && rock; i++)
        {
            tap(cell(at.x, at.y));
        }
        Assert.False(rock);
        // With auto pickup on, the Stone is in the inventory and the rock's cell in
        // interactibleMap is cleared.
        Assert.Contains(pc.inventory, item => item.itemName == "Stone");
        Assert.Null(GameManager.interactibleMap[at.x, at.y]);
        noErrors();
    }

    [Fact]
    public void ContinueResumesTheRunAfterARestart()
    {
        PlayerController pc = startFloor("Player_Templar_Blue");
        // The run carries a worn weapon, armor, several inventory items including a captured
        // monster, a relic, a timed buff, and set gold, harvest level, XP and health, so the save
        // holds many kinds of field.
        Weapon dagger = (Weapon)CraftManager.getItemByName("Stone Dagger");
        dagger.durability = 7;
        pc.weapon = dagger;
        pc.armor = (Armor)CraftManager.getItemByName("Leaf Tunic");
        pc.addToInventory(CraftManager.getItemByName("Rapier"));
        pc.addToInventory(CraftManager.getItemByName("Heal Salve"));
        pc.addToInventory(new Item("Wood", 5));
        pc.addToInventory(new Captured("Captured Slime", 1, pc, "Slime"));
        pc.relics.Add(new Relic(Relic.mainRelics[1]));
        new Buff(true, attack: 2, floors: 3, name: "Shadow's Push").applyBuff(pc);
        pc.gold = 345;
        pc.harvestLevel = 4;
        pc.harvestXP = 3;
        pc.health = 9;
        // The exit's way to the next floor, which saves the run; here in the third area.
        GameManager.currentLevel = 2;
        GameManager.floors++;
        SceneManager.LoadScene("GameplayScene");
        Host.Run(1f);
        // The reloaded player's save data as XML is the state Continue must reproduce.
        string expect = xml(GameManager.player.GetComponent<PlayerController>().getPlayerSaveData());

        restart("again");
        begin();
        // The copied save is listed first and shown by its class, Templar.
        Assert.Equal(new[] { "Continue with Templar", "New Game" }, slots());
        // A buff picked for a new game stays with it, not with the run continued instead.
        toBuffs(Slots + "/SaveFile[1]");
        Assert.True(click("Canvas/Menu3/BuffGroup1/Buff0"));
        // Three Escapes go back from the buff menu to the slot list without starting the new game.
        escape(3);
        click(Slots + "/SaveFile");
        // The details come from the file: the third area's proper name, floor 2, 345 gold, and 9
        // over the max health.
        Assert.Equal("Templar\n" + LevelGenerator.levelNameProper[2] + ", Floor 2\nGold: 345\nHealth: 9/" + pc.maxHealth, text(Details + "/Text"));
        click(Details + "/Image/NextButton", 1.5f);
        Assert.Equal("Continue", text("Canvas/Menu1/PlayButton/Text"));
        click("Canvas/Menu1/PlayButton", 3f);

        PlayerController back = GameManager.player.GetComponent<PlayerController>();
        Assert.Equal("Player_Templar_Blue", back.name);
        // Whole-save XML equality covers the serialised fields. Weapon durability and the captured
        // monster's kind are also checked directly, and the top bar must show the loaded gold,
        // floor and health.
        Assert.Equal(expect, xml(back.getPlayerSaveData()));
        Assert.Equal(7, back.weapon.durability);
        Assert.Equal("Slime", ((Captured)back.inventory.Single(i => i is Captured)).myFrenemy);
        Assert.Equal("345", text("Canvas/TopNav/TopNavInner/Gold"));
        Assert.Equal("2", text("Canvas/TopNav/TopNavInner/Floor"));
        Assert.Equal("9/" + back.maxHealth, text("Canvas/TopNav/TopNavInner/Health"));
        noErrors();
    }

    [Fact]
    public void EachSceneStartsItsTrackAndMutedMusicStaysMuted()
    {
        title();
        // The title plays its own track, and starting a floor switches to the overworld one.
        Assert.Equal("Haunted-Hollow_Title", track());
        Assert.True(audio()[0].isPlaying);
        startFloor();
        Assert.Equal("Arcade-Drama_Overworld", track());

        // Deep enough a boss always comes; in the last area it is the final battle.
        foreach ((int area, int floor, string music) in new[] { (0, 200, "Arcade-Drama2_Overworld_With_Boss"), (5, 200, "Into-Battle_Final_Battle"), (1, -1, "Fishbowl-Romance_Bar") })
        {
            // Each case sets the area and floor, then reloads the gameplay scene and expects that
            // case's track.
            GameManager.currentLevel = area;
            GameManager.floors = floor;
            SceneManager.LoadScene("GameplayScene");
            Host.Run(1f);
            Assert.Equal(music, track());
        }
        // With music muted, the win scene still sets its track but the source stays muted, also
        // after Next switches to the credits track. The button click still plays its sound.
        GameManager.muteMusic = true;
        Host.LoadScene("GameWinScene");
        Host.Run(0.5f);
        Assert.Equal("The-Magic-Box_Lopping_Epilogue", track());
        Assert.True(audio()[0].mute);
        click("Canvas/NextButton");
        Assert.Equal("button", audio()[1].lastOneShot.name);
        Assert.Equal("Pixel-Quirk_Credits", track());
        Assert.True(audio()[0].mute);
        noErrors();
    }

    [Fact]
    public void TutorialAndCreditsReturnToTheTitleAndTheCreditsScroll()
    {
        begin();
        click(Slots + "/SaveFile");
        click(Details + "/Image/NextButton", 1.5f);
        click("Canvas/Menu1/TutorialButton", 1.5f);
        // The tutorial's scroll content has text, and Return brings back Menu1.
        Assert.NotEmpty(text("Canvas/ScrollView/Viewport/Content"));
        click("Canvas/ReturnButton", 3f);
        Assert.NotNull(GameObject.Find("Canvas/Menu1/PlayButton"));

        click("Canvas/Menu1/TutorialButton", 1.5f);
        // After two Escapes the tutorial's Return button is still present, and a third Escape
        // brings back Menu1.
        Host.Key(KeyCode.Escape);
        Host.Run(2.5f);
        Host.Key(KeyCode.Escape);
        Host.Run(0.5f);
        Assert.NotNull(GameObject.Find("Canvas/ReturnButton"));
        Host.Key(KeyCode.Escape);
        Host.Run(2f);
        Assert.NotNull(GameObject.Find("Canvas/Menu1/PlayButton"));

        click("Canvas/Menu1/CreditsButton", 2f);
        // The credits scroll by themselves: vertical normalized position 1 is the top, the first
        // reading is already below it, and two seconds later it is lower still.
        ScrollRect scroll = GameObject.Find("Canvas/ScrollView").GetComponent<ScrollRect>();
        float top = scroll.verticalNormalizedPosition;
        Host.Run(2f);
        Assert.True(scroll.verticalNormalizedPosition < top && top < 1f);
        click("Canvas/BackButton", 1.5f);
        Assert.NotNull(GameObject.Find("Canvas/Menu1/PlayButton"));
        click("Canvas/Menu1/CreditsButton", 1f);
        // Credits can also be left with two Escapes, which end at Menu1.
        Host.Key(KeyCode.Escape);
        Host.Run(0.5f);
        Host.Key(KeyCode.Escape);
        Host.Run(1.5f);
        Assert.NotNull(GameObject.Find("Canvas/Menu1/PlayButton"));
        noErrors();
    }
}
