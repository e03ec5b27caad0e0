/*
 * Plays the inventory, recipes, buffs, relics, quick bar, consumables, weapon abilities and
 * visitor menus through clicks and swipes on the scene's UI, then asserts on the player's state
 * and the texts shown. Each test calls bare first. bare starts a floor and clears it down to the
 * player at (4, 4), and it sets the shared pc field that give, count, select and the assertions
 * read. click fails the test when Host.Click refuses the path, and otherwise advances the host 0.3
 * seconds so the handler's effects can be asserted at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu's tabs, the quick bar and abilities, the consumables, the weapon
/// abilities and the visitors, played through their buttons on a floor cleared to the player.
/// </summary>
public class ItemTests : GameTest
{
    /// <summary>
    /// Each path begins with a top-level object's name; find looks that name up with
    /// GameObject.Find and resolves the rest under it, so all of these start with Canvas.
    /// </summary>
    const string Menu = "Canvas/MainMenu/MainMenuInner/";
    const string Sel = Menu + "InventoryTab/Selected/SelectedInner/";
    const string Bar = "Canvas/BottomNav/BottomNavInner/";
    const string Shop = "Canvas/MerchantMenu/MerchantMenuInner/";
    const string BC = "Canvas/BlessingCurseMenu/BCMenuInner/";
    /// <summary>
    /// Reassigned by every bare call; all the helpers that touch the inventory or position read it,
    /// so bare must run before them in each test.
    /// </summary>
    PlayerController pc;

    /// <summary>A floor holding only the player, at (4, 4), on open ground.</summary>
    void bare()
    {
        // The floor comes from the seed the base constructor sets, and everything it placed is
        // cleared below, so positions in the tests do not depend on generation.
        pc = startFloor();
        // Every cell is visited: entities other than the player and all interactibles are removed,
        // and terrain is made non-blocking, so swipes and area effects meet only what a test puts
        // down.
        for (int x = 0; x < GameManager.width; x++)
        {
            for (int y = 0; y < GameManager.height; y++)
            {
                if (GameManager.entityMap[x, y] != GameManager.player)
                {
                    GameManager.removeInLocation(GameManager.entityMap, x, y);
                }
                GameManager.removeInLocation(GameManager.interactibleMap, x, y);
                GameManager.terrainMap[x, y].GetComponent<TerrainScript>().blocking = false;
            }
        }
        // The player's old cell is emptied before it is placed at (4, 4); otherwise the entity map
        // would still hold the player at its generated cell too.
        GameManager.entityMap[pc.c.x, pc.c.y] = null;
        GameManager.setInLocation(GameManager.player, GameManager.entityMap, 4, 4);
        Host.Frame();
    }

    /// <summary>
    /// Spawns through the game's own generator. Callers later compare the returned Actor with null
    /// to see whether it died, because a destroyed Unity object compares equal to null.
    /// </summary>
    static Actor put(string prefab, int x, int y)
    {
        return GameManager.generateNewAIActor(prefab, x, y).GetComponent<Actor>();
    }

    /// <summary>
    /// Registers the new object on the interactible map, the same layer bare clears.
    /// </summary>
    static Harvestable plant(string prefab, int x, int y)
    {
        GameObject o = GameManager.inst(prefab);
        GameManager.setInLocation(o, GameManager.interactibleMap, x, y);
        return o.GetComponent<Harvestable>();
    }

    /// <summary>Into the inventory as the merchant does.</summary>
    Item give(string name, int amount = 1)
    {
        // The amount is set before the item is added, so give("Wood", 6) puts one entry of 6 into
        // the inventory, which count then reads.
        Item i = CraftManager.getItemByName(name);
        i.amount = amount;
        return pc.addToInventory(i);
    }

    int count(string name)
    {
        // Reads only the first entry with that name; an absent item counts as 0, so a test can
        // assert that an item was used up.
        Item i = pc.inventory.Find(x => x.itemName == name);
        return i == null ? 0 : i.amount;
    }

    static Transform find(string path)
    {
        // A split limit of 2 keeps everything after the first slash together; "Canvas/MainMenu/X"
        // becomes "Canvas" and "MainMenu/X".
        string[] p = path.Split('/', 2);
        return GameObject.Find(p[0]).transform.Find(p[1]);
    }

    static string text(string path)
    {
        return find(path).GetComponent<Text>().text;
    }

    static void click(string path)
    {
        // A false result fails the test with the path in its message. The 0.3 s run afterwards
        // lets the handler and the UI update before the next assertion.
        Assert.True(Host.Click(path), "cannot click " + path);
        Host.Run(0.3f);
    }

    static List<string> floats()
    {
        // Only the Canvas's direct children whose names start with FloatingText are collected, so
        // popup messages can be searched for by their text.
        return GameObject.Find("Canvas").transform.Cast<Transform>().Where(t => t.name.StartsWith("FloatingText"))
            .Select(t => t.GetComponent<Text>().text).ToList();
    }

    void openMenu()
    {
        // The menu button is clicked only while the menu is inactive, so calling this with the
        // menu open leaves it as it is.
        if (!find("Canvas/MainMenu").gameObject.activeSelf)
        {
            click("Canvas/TopNav/TopNavInner/MenuButton");
        }
    }

    /// <summary>Opens the inventory and selects the item's slot (the grid is sorted as shown).</summary>
    void select(string name)
    {
        openMenu();
        click(Menu + "Tabs/ItemsTabButton");
        // The slot index is the item's position in pc.inventory, which matches the grid's order.
        // An absent item gives -1, so the click on "Slot-1" fails the test.
        click(Menu + "InventoryTab/Inventory/Slot" + pc.inventory.FindIndex(i => i.itemName == name));
    }

    void use(string name)
    {
        select(name);
        click(Sel + "UseButton");
    }

    [Fact]
    public void InventoryMenuSelectsUsesEquipsDestroysAndCrafts()
    {
        bare();
        give("Heal Salve", 2);
        give("Wood", 6);
        give("Thick Wood Club");
        give("Stone Dagger");
        give("Leaf Tunic");
        openMenu();
        // While the menu is open a swipe does not move the player, so x stays at 4.
        swipe(1, 0);
        Assert.Equal(4, pc.c.x);
        select("Heal Salve");
        Assert.Equal("Heal Salve. Heals for 8% of maximum health.", text(Sel + "SelectedItemInfo"));
        // At full health the salve is refused and the count stays at 2; once health drops to 10
        // the next use heals and takes the count to 1.
        click(Sel + "UseButton");
        Assert.Equal(2, count("Heal Salve"));
        pc.health = 10;
        click(Sel + "UseButton");
        Assert.Equal(1, count("Heal Salve"));
        Assert.True(pc.health > 10);

        int atk = pc.atk;
        select("Thick Wood Club");
        click(Sel + "EquipButton");
        Assert.Equal("Thick Wood Club", pc.weapon.itemName);
        // The top bar's ATK includes the weapon, so the club shows 2 above the attack read before
        // equipping it.
        Assert.Equal((atk + 2).ToString(), text("Canvas/TopNav/TopNavInner/ATK"));
        select("Stone Dagger");
        click(Sel + "EquipButton");
        Assert.Equal("Stone Dagger", pc.weapon.itemName);
        // Equipping a second weapon returns the first to the inventory and takes the new one out
        // of it.
        Assert.Equal(1, count("Thick Wood Club"));
        Assert.Equal(0, count("Stone Dagger"));
        select("Leaf Tunic");
        click(Sel + "EquipButton");
        Assert.Equal("Leaf Tunic", pc.armor.itemName);

        select("Wood");
        click(Sel + "DestroyButton");
        // Destroy removes a single unit, so the 6 wood become 5.
        Assert.Equal(5, count("Wood"));
        // Seven presses with 5 wood held still stop the craft slot at 5, the amount in the
        // inventory.
        for (int i = 0; i < 7; i++)
        {
            click(Sel + "AddToRecipeButton");
        }
        Assert.Equal("5", text(Menu + "InventoryTab/CraftRow/CraftSlot0/Count"));
        Text label = find(Menu + "InventoryTab/CraftButton/Image/Craft").GetComponent<Text>();
        // The label is green when the craft row holds a full recipe. Clicking the slot takes one
        // wood back (5 to 4) and the label turns white; one more add brings it back to 5, and
        // Craft spends all 5.
        Assert.Equal(Color.green, label.color);
        click(Menu + "InventoryTab/CraftRow/CraftSlot0");
        Assert.Equal(Color.white, label.color);
        click(Sel + "AddToRecipeButton");
        click(Menu + "InventoryTab/CraftButton");
        Assert.Equal(0, count("Wood"));
        // The craft leaves 0 wood and adds a second club.
        Assert.Equal(2, count("Thick Wood Club"));
        select("Thick Wood Club");
        click(Sel + "AddToRecipeButton");
        // Destroy All on an item that sits in the craft row empties both the stack and that craft
        // slot, and it clears the selection text.
        click(Sel + "DestroyAllButton");
        Assert.Equal(0, count("Thick Wood Club"));
        Assert.Equal("", text(Menu + "InventoryTab/CraftRow/CraftSlot0/Count"));
        Assert.Equal("", text(Sel + "SelectedItemInfo"));

        click(Menu + "CloseButton");
        // With the menu closed, the same swipe moves the player from x 4 to 5.
        swipe(1, 0);
        Assert.Equal(5, pc.c.x);
        noErrors();
    }

    [Fact]
    public void RecipesListCraftableFirstAndCraftOneOrAll()
    {
        bare();
        give("Wood", 11);
        openMenu();
        click(Menu + "Tabs/RecipesTabButton");
        string rows = Menu + "RecipesTab/Scroll/Content/CraftItem";
        Transform list = find(Menu + "RecipesTab/Scroll/Content");
        System.Func<int, string> row = i => list.GetChild(i).Find("CraftItemInner/Description").GetComponent<Text>().text;
        // The list has one row per master recipe. With 11 wood held, row 0 is the club, which is
        // made from wood.
        Assert.Equal(CraftManager.masterRecipeList.Count, list.childCount);
        Assert.StartsWith("Thick Wood Club.", row(0));
        Assert.StartsWith("Stone Dagger.", row(1));
        Transform buttons = list.GetChild(0).Find("CraftItemInner/CraftButtonContainer");
        Assert.Equal(new[] { "Craft", "Craft All" }, buttons.Cast<Transform>().Select(b => b.GetComponentInChildren<Text>().text));
        give("Stone", 3);
        click(Menu + "Tabs/ItemsTabButton");
        // Switching tabs away and back rebuilds the list after the stone is given, and the 2 s run
        // lets it settle.
        click(Menu + "Tabs/RecipesTabButton");
        Host.Run(2f);
        Assert.StartsWith("Stone Dagger.", row(1));

        string detail = Menu + "RecipesTab/RecipeDetail/";
        click(rows + "[0]/CraftItemInner/Item");
        // The count reads held/needed: 11 wood against the 5 the club takes.
        Assert.Equal("11/5", text(detail + "IngredientList/Ingredient0/Count"));
        // One craft spends 5 wood, 11 to 6.
        click(detail + "CraftButtonContainer/CraftButton");
        Assert.Equal(6, count("Wood"));
        Assert.Equal("Successfully crafted Thick Wood Club! You now have a total of 1 Thick Wood Club", text(Menu + "RecipesTab/Status/StatusInner/StatusText"));
        // Craft All first asks for confirmation and spends nothing. Yes then crafts as many clubs
        // as 6 wood allow, which is one, and leaves 1 wood.
        click(detail + "CraftButtonContainer/CraftAll");
        Assert.StartsWith("Are you sure you'd like to craft as many Thick Wood Club", text("Canvas/MiscMenu/MiscMenuInner/Title"));
        Assert.Equal(6, count("Wood"));
        click("Canvas/MiscMenu/MiscMenuInner/YesButton");
        Assert.Equal(1, count("Wood"));
        Assert.Equal(2, count("Thick Wood Club"));
        Assert.Equal("1/5", text(detail + "IngredientList/Ingredient0/Count"));
        // With 1 of 5 wood the single craft button cannot be clicked.
        Assert.False(Host.Click(detail + "CraftButtonContainer/CraftButton"));

        // Filler items bring the inventory up to maxInventory, so the next craft has no room.
        for (int i = pc.inventory.Count; i < pc.maxInventory; i++)
        {
            pc.addToInventory(new Item("Pebble " + i));
        }
        click(detail + "CloseButton");
        Host.Run(2f);
        // With the wood spent, row 0 is now the dagger, which the 3 stone can make.
        click(rows + "[0]/CraftItemInner/Item");
        Assert.StartsWith("Stone Dagger.", text(detail + "Description"));
        click(detail + "CraftButtonContainer/CraftButton");
        // A full inventory refuses the craft, and the 3 stone are kept.
        Assert.Equal("Inventory is full...", text(Menu + "RecipesTab/Status/StatusInner/StatusText"));
        Assert.Equal(3, count("Stone"));
        noErrors();
    }

    [Fact]
    public void BuffsAndRelicsTabsShowWhatThePlayerHas()
    {
        bare();
        give("Were Tartare");
        use("Were Tartare");
        // The relic is added to pc.relics and its buff applied directly, so the Relics tab has an
        // entry to show.
        Relic relic = new Relic(Relic.mainRelics[0]);
        pc.relics.Add(relic);
        relic.applyRelicBuff();
        openMenu();
        click(Menu + "Tabs/BuffsTabButton");
        Assert.Equal("Were Tartare: Power Boost\n1 Attack  for 20 Turns", text(Menu + "BuffsTab/Scroll/Content/BuffUIItem/BuffInner/Description"));
        click(Menu + "Tabs/RelicsTabButton");
        Assert.Equal("Horse Relic\n20 Max HP ", text(Menu + "RelicsTab/Scroll/Content/BuffUIItem/BuffInner/Description"));
        noErrors();
    }

    [Fact]
    public void QuickBarUsesAndEquipsAndAbilitiesFireWhenReady()
    {
        bare();
        give("Heal Salve");
        give("Rogue Dagger");
        openMenu();
        click(Menu + "CloseButton");
        pc.health = 10;
        // Quick0 is the first quick slot. The salve heals and is used up, the dagger then takes
        // that slot, and the next click equips it.
        click(Bar + "QuickItems/Quick0");
        Assert.True(pc.health > 10);
        Assert.Equal(0, count("Heal Salve"));
        click(Bar + "QuickItems/Quick0");
        Assert.Equal("Rogue Dagger", pc.weapon.itemName);
        Assert.Equal("Teleport", text(Bar + "WeaponAbility/Ability_marker_2"));
        Assert.Equal("20", text(Bar + "WeaponAbility/Text"));
        // The dagger's ability starts on a 20-move cooldown, so the click only shows a floating
        // message.
        click(Bar + "WeaponAbility");
        Assert.Contains("20 moves until Teleport is available!", floats());
        Assert.Equal("15", text(Bar + "PlayerAbility/Text"));
        // At 15 the player ability is not ready either, so the click does not activate it.
        click(Bar + "PlayerAbility");
        Assert.False(pc.mySkill.activated);

        // Cooldowns of 1 reach ready after one move. Both buttons then read Ready! and bob, which
        // the loop checks as a change in y over half a second.
        pc.mySkill.cooldown = 1;
        pc.weapon.toolAbility.cooldown = 1;
        swipe(0, 1);
        Assert.Equal("Ready!", text(Bar + "PlayerAbility/Text"));
        Assert.Equal("Ready!", text(Bar + "WeaponAbility/Text"));
        foreach (string b in new[] { "PlayerAbility", "WeaponAbility" })
        {
            float y = find(Bar + b).localPosition.y;
            Host.Run(0.5f);
            Assert.NotEqual(y, find(Bar + b).localPosition.y);
        }

        // After the swipe up the player stands at (4, 5). With the skill active, a swipe left ends
        // at (1, 5), and the slime at (3, 5) and the bush at (2, 5) in that row take damage or are
        // gone.
        Actor slime = put("Slime", 3, 5);
        Harvestable bush = plant("Bush", 2, 5);
        int bushHealth = bush.health;
        click(Bar + "PlayerAbility");
        swipe(-1, 0);
        Assert.Equal(1, pc.c.x);
        Assert.Equal(5, pc.c.y);
        Assert.True(slime == null || slime.health < slime.maxHealth);
        Assert.True(bush == null || bush.health < bushHealth);
        // Using the skill restarts its count at 15, and the dash's move takes it to 14.
        Assert.Equal("14", text(Bar + "PlayerAbility/Text"));

        Vector2 before = pc.transform.position;
        // Once ready, Teleport moves the player and its count restarts at 20.
        click(Bar + "WeaponAbility");
        Assert.NotEqual(before, (Vector2)pc.transform.position);
        Assert.Equal("20", text(Bar + "WeaponAbility/Text"));
        noErrors();
    }

    [Fact]
    public void HealingAndBuffConsumablesDoWhatTheySay()
    {
        bare();
        foreach (string n in new[] { "Recovery Salve", "Fastidious Salve", "New Potatoes", "Health Salad", "Vivacious Salve", "Faerie Vigor", "Bouquet", "Charmer", "Were Steak", "Ale", "Hard Swill", "Critical Lens", "Duraburst" })
        {
            give(n);
        }
        // At full health the Recovery Salve is refused and the count stays at 1.
        use("Recovery Salve");
        Assert.Equal(1, count("Recovery Salve"));
        // With max health fixed at 100, each heal is an exact amount: 50 + 15, 50 + 25 and 50 +
        // 20.
        pc.maxHealth = pc.baseMaxHP = 100;
        foreach (var heal in new[] { ("Recovery Salve", 15), ("Fastidious Salve", 25), ("New Potatoes", 20) })
        {
            pc.health = 50;
            use(heal.Item1);
            Assert.Equal(50 + heal.Item2, pc.health);
            Assert.Equal(0, count(heal.Item1));
        }
        pc.health = 50;
        // Health Salad heals 15 and raises max health by 2: health goes from 50 to 65, and max
        // from 100 to 102.
        use("Health Salad");
        Assert.Equal(65, pc.health);
        Assert.Equal(102, pc.maxHealth);
        int atk = pc.atk, def = pc.def;
        use("Vivacious Salve");
        use("Faerie Vigor");
        // Together the two heal 27 (65 to 92) and add 3 attack and 1 defense.
        Assert.Equal(65 + 15 + 12, pc.health);
        Assert.Equal(atk + 3, pc.atk);
        Assert.Equal(def + 1, pc.def);
        int level = pc.harvestLevel;
        use("Bouquet");
        Assert.Equal(level + 1, pc.harvestLevel);
        int power = pc.harvestPower;
        use("Charmer");
        Assert.Equal(power + 50, pc.harvestPower);

        int health = pc.health;
        use("Were Steak");
        // Were Steak costs a tenth of max health, truncated: at 92 of 102 that is (int)81.8, which
        // is 81.
        Assert.Equal((int)(health - pc.maxHealth * .1f), pc.health);
        use("Critical Lens");
        use("Ale");
        use("Hard Swill");
        // The buffs last 3 floors for Ale and 5 for Hard Swill, and they appear in that order in
        // pc.buffs.
        Assert.Equal(new[] { 3, 5 }, pc.buffs.Where(b => b.name.StartsWith("Ale") || b.name.StartsWith("Hard")).Select(b => b.floors));
        int acc = pc.acc;
        atk = pc.atk;
        click(Menu + "CloseButton");
        // One move leaves accuracy and attack as they were just before it. The Critical Lens buff,
        // +10 accuracy, has 19 turns left afterwards.
        swipe(1, 0);
        Assert.Equal(5, pc.c.x);
        Assert.Equal(acc, pc.acc);
        Assert.Equal(atk, pc.atk);
        Assert.Contains(pc.buffs, b => b.name == "Critical Lens" && b.accuracy == 10 && b.turns == 19);

        // With no weapon equipped Duraburst is not used up. With the Oak Hammer equipped it leaves
        // durability at 30.
        use("Duraburst");
        Assert.Equal(1, count("Duraburst"));
        give("Oak Hammer");
        select("Oak Hammer");
        click(Sel + "EquipButton");
        use("Duraburst");
        Assert.Equal(30, pc.weapon.durability);
        noErrors();
    }

    [Fact]
    public void BattleConsumablesActOnTheBoard()
    {
        bare();
        foreach (string n in new[] { "Tranqs", "Smoke Bomb", "Airbomb", "Quake Can", "Hot Bomb", "Teleportation Gyro", "Heal Pad" })
        {
            give(n);
        }
        // One goblin is beside the player at (3, 4) and the other is away at (6, 5); Tranqs
        // weakens only the near one.
        Actor near = put("Goblin", 3, 4);
        Actor far = put("Goblin", 6, 5);
        use("Tranqs");
        // Using a battle consumable closes the main menu.
        Assert.False(find("Canvas/MainMenu").gameObject.activeSelf);
        Assert.Contains(near.buffs, b => b.attack == -5 && b.turns == 10);
        Assert.DoesNotContain(far.buffs, b => b.attack == -5);
        use("Smoke Bomb");
        Assert.Contains(near.buffs, b => b.accuracy == -10);
        use("Airbomb");
        // Airbomb pushes the adjacent goblin from x 3 to 2.
        Assert.Equal(2, near.c.x);

        // A goblin two cells above and a rock diagonal to the player: Quake Can takes at least 25
        // health from the goblin and removes the rock.
        Actor ogre = put("Goblin", 4, 6);
        Harvestable rock = plant("Rock", 5, 5);
        use("Quake Can");
        Assert.True(ogre == null || ogre.health <= ogre.maxHealth - 25);
        Assert.True(rock == null);
        Actor slime = put("Goblin", 4, 2);
        // Hot Bomb kills the goblin two cells below at (4, 2), while the one at (6, 5) survives.
        use("Hot Bomb");
        Assert.True(slime == null);
        Assert.True(far != null);

        pc.health = 10;
        use("Heal Pad");
        Assert.True(pc.health > 10);
        // Heal Pad adds the player's cell to effectiveTerrain.
        Assert.Contains(GameManager.terrainMap[4, 4], GameManager.effectiveTerrain);
        use("Teleportation Gyro");
        // The gyro moves the player off (4, 4).
        Assert.False(pc.c.x == 4 && pc.c.y == 4);
        noErrors();
    }

    [Fact]
    public void CaptureCapsuleTakesAWeakMonsterAndReleasesItAsAnAlly()
    {
        bare();
        give("Capture Capsule", 3);
        give("Charmer");
        // With no monster next to the player the capsule fails and is kept.
        use("Capture Capsule");
        Assert.Contains("Did not work! Need Exactly one monster nearby.", floats());
        Assert.Equal(3, count("Capture Capsule"));
        // At half health a monster can be taken without a boost of harvest power.
        put("Slime", 3, 4).health = 3;
        // On success the capsule is spent (3 to 2) and the slime becomes a Captured Slime item.
        use("Capture Capsule");
        Assert.Equal(1, count("Captured Slime"));
        // After Charmer, a slime at 1 health is captured too: capsules go from 2 to 1, and its
        // cell is left empty.
        use("Charmer");
        put("Slime", 3, 4).health = 1;
        use("Capture Capsule");
        Assert.Equal(1, count("Capture Capsule"));
        Assert.Equal(2, count("Captured Slime"));
        Assert.Null(GameManager.entityMap[3, 4]);
        // Using the captured item releases a Slime on a cell next to the player, with isFoe false.
        use("Captured Slime");
        Assert.Equal(1, count("Captured Slime"));
        AIEnemyController ally = pc.getAdjacentCoords(1).Select(c => GameManager.entityMap[c.x, c.y]).First(o => o != null).GetComponent<AIEnemyController>();
        Assert.Equal("Slime", ally.name);
        Assert.False(ally.isFoe);
        noErrors();
    }

    /// <summary>
    /// Equips the weapon through the menu, zeroes its ability cooldown, fires the ability, and
    /// checks that the counter restarts at baseCooldown.
    /// </summary>
    void ability(string weapon)
    {
        give(weapon);
        select(weapon);
        click(Sel + "EquipButton");
        click(Menu + "CloseButton");
        pc.weapon.toolAbility.cooldown = 0;
        click(Bar + "WeaponAbility");
        Assert.Equal(pc.weapon.toolAbility.baseCooldown.ToString(), text(Bar + "WeaponAbility/Text"));
    }

    [Fact]
    public void WeaponAbilitiesDoTheirWork()
    {
        bare();
        // Gehenna Ball and Chain summons exactly a Skeleton and a Will O Wisp as allies; the names
        // are sorted so the order is fixed.
        ability("Gehenna Ball and Chain");
        string[] allies = GameManager.entityList.Select(o => o.GetComponent<AIEnemyController>()).Where(a => a != null && !a.isFoe).Select(a => a.name).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "Skeleton", "Will O Wisp" }, allies);
        // Each bare call starts a new floor through startFloor, with the player back at (4, 4) and
        // pc replaced.
        bare();
        // The slime at (4, 1) is in the player's column; the one at (3, 3) is off it and keeps
        // full health.
        Actor inLine = put("Slime", 4, 1), offLine = put("Slime", 3, 3);
        ability("Faerie Sovereign Rapier");
        Assert.True(inLine == null || inLine.health < inLine.maxHealth);
        Assert.Equal(offLine.maxHealth, offLine.health);
        bare();
        // An orc two cells above takes at least 50 from Lava Lance, or dies.
        Actor two = put("Orc", 4, 6);
        ability("Lava Lance");
        Assert.True(two == null || two.health <= two.maxHealth - 50);
        bare();
        // Destruction Mace kills the slime directly to the right and leaves the diagonal one
        // untouched; Stormslake Axe, used on the next floor, reaches a diagonal slime.
        Actor next = put("Slime", 5, 4), diagonal = put("Slime", 5, 5);
        ability("Destruction Mace");
        Assert.True(next == null);
        Assert.Equal(diagonal.maxHealth, diagonal.health);
        bare();
        Actor corner = put("Slime", 5, 5);
        ability("Stormslake Axe");
        Assert.True(corner == null || corner.health < corner.maxHealth);
        bare();
        // Shaman Machete removes harvestables as far off as (0, 0) and (6, 8), heals the player,
        // and sets max health to 50 over baseMaxHP.
        Harvestable bush = plant("Bush", 0, 0), rock = plant("Rock", 6, 8);
        pc.health = 5;
        ability("Shaman Machete");
        Assert.True(bush == null && rock == null);
        Assert.True(pc.health > 5);
        Assert.Equal(pc.baseMaxHP + 50, pc.maxHealth);
        noErrors();
    }

    /// <summary>
    /// Places the visitor beside the player, to the left by default, and swipes into it, which
    /// opens its menu.
    /// </summary>
    void bump(string visitor, int dx = -1)
    {
        put(visitor, pc.c.x + dx, pc.c.y);
        swipe(dx, 0);
    }

    [Fact]
    public void MerchantSellsAndReturnsToTheInn()
    {
        GameManager.topLevel = 2;
        bare();
        pc.gold = 60;
        bump("Merchant");
        Assert.StartsWith("Merchant: ", text(Shop + "Title"));
        List<Item> offers = GameObject.Find("Canvas").GetComponent<MerchantUIController>().items;
        // There are four offers, and each Cost label shows its item's cost.
        Assert.Equal(4, offers.Count);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(offers[i].cost.ToString(), text(Shop + "ItemsRow/Offer" + i + "/Cost"));
        }
        int cheapest = offers.IndexOf(offers.OrderBy(o => o.cost).First());
        Item bought = offers[cheapest];
        click(Shop + "ItemsRow/Offer" + cheapest);
        Assert.Equal(bought.ToString(), text(Shop + "ItemDescription"));
        // Buying takes the cost from the 60 gold, adds the item and removes the offer, so 4 offers
        // become 3.
        click(Shop + "BuyButton");
        Assert.Equal(60 - bought.cost, pc.gold);
        Assert.Equal(1, count(bought.itemName));
        Assert.Equal(3, offers.Count);
        // Buy again without choosing: the offer that moved into the slot is not sold.
        pc.gold = 1000;
        click(Shop + "BuyButton");
        Assert.Equal(3, offers.Count);
        Assert.Equal("", text(Shop + "ItemDescription"));
        // The fourth slot's cost is blank now that only three offers remain.
        Assert.Equal("", text(Shop + "ItemsRow/Offer3/Cost"));
        pc.gold = 0;
        click(Shop + "ItemsRow/Offer0");
        // With 0 gold the purchase fails: the title shows one of the refusals and the offers stay
        // at 3.
        click(Shop + "BuyButton");
        Assert.Equal(3, offers.Count);
        Assert.Contains(text(Shop + "Title"), new[] { "That item is above your paygrade, pal.", "Can't pay? Get lost!", "You don't have enough gold, what are you doing", "Kill more monsters to get more gold, bud", "You. Don't. Have. Enough. Gold." });
        click(Shop + "CloseButton");

        bare();
        pc.gold = 300;
        bump("Merchant");
        // The return costs 300, all the gold held; paying leaves 0 and loads the Inn Between.
        Assert.Equal("Return to Inn Between for 300 Gold", text(Shop + "BackToInnContainer/RectButton/Image/Text"));
        click(Shop + "BackToInnContainer/RectButton");
        Host.Run(1f);
        Assert.Equal(0, pc.gold);
        Assert.Equal("Inn Between", text("Canvas/LevelTitle/Inner/Text"));
        // The Bartender stands at (3, 8), so the player is moved to (4, 8) and swipes left into
        // him.
        Assert.Equal("Bartender", GameManager.entityMap[3, 8].name);
        GameManager.entityMap[pc.c.x, pc.c.y] = null;
        GameManager.setInLocation(GameManager.player, GameManager.entityMap, 4, 8);
        swipe(-1, 0);
        Assert.StartsWith("Bartender: ", text(Shop + "Title"));
        string[] drinks = GameManager.entityMap[3, 8].GetComponent<AISellerPlayerController>().offering;
        // The bartender's four offers are all drawn from his offering list.
        Assert.All(GameObject.Find("Canvas").GetComponent<MerchantUIController>().items, i => Assert.Contains(i.itemName, drinks));
        Assert.Equal(4, GameObject.Find("Canvas").GetComponent<MerchantUIController>().items.Count);
        noErrors();
    }

    [Fact]
    public void PriestHereticAndDamselTakeTheirPriceAndLeave()
    {
        bare();
        bump("Priest");
        // With no gold the priest asks for 1 gold and then refuses.
        Assert.Matches("^Priest: .*\nPay 1 Gold\\?$", text(BC + "Title"));
        click(BC + "SelectButton");
        Assert.Equal("Sorry but you don't have enough gold to pay for my services...", text(BC + "Title"));
        click(BC + "CloseButton");

        foreach (string visitor in new[] { "Priest", "Heretic" })
        {
            bare();
            pc.gold = 300;
            bump(visitor);
            string title = text(BC + "Title");
            Assert.StartsWith(visitor + ": ", title);
            // The cost is read from the title's "Pay N" text, so "Pay 40 Gold?" gives 40.
            int cost = int.Parse(title.Split("Pay ")[1].Split(' ')[0]);
            int before = floats().Count;
            click(BC + "SelectButton");
            Assert.Equal(300 - cost, pc.gold);
            // Once paid, the visitor leaves its cell at (3, 4).
            Assert.Null(GameManager.entityMap[3, 4]);
            if (visitor == "Priest")
            {
                // a heretic met while the blessing is still being given curses nobody
                Host.Run(0.2f);
                // The stats are snapshotted so the heretic bumped from the right (dx 1) can be
                // shown to change none of them.
                string state = $"{pc.gold} {pc.health} {pc.atk} {pc.def} {pc.acc} {pc.harvestPower} {pc.buffs.Count} {pc.inventory.Count}";
                bump("Heretic", 1);
                Assert.Equal(state, $"{pc.gold} {pc.health} {pc.atk} {pc.def} {pc.acc} {pc.harvestPower} {pc.buffs.Count} {pc.inventory.Count}");
                click(BC + "CloseButton");
            }
            Host.Run(1f);
            // At least one new floating text appears after a priest and at least two after a
            // heretic.
            Assert.True(floats().Count >= before + (visitor == "Priest" ? 1 : 2));
        }

        bare();
        pc.health = 5;
        // Accepting the Damsel restores full health and adds Well Wishes. A second Damsel closed
        // without accepting still leaves, and the buff appears only once.
        bump("Damsel");
        Assert.StartsWith("Beautiful Damsel: ", text("Canvas/MiscMenu/MiscMenuInner/Title"));
        click("Canvas/MiscMenu/MiscMenuInner/YesButton");
        Assert.Equal(pc.maxHealth, pc.health);
        Assert.Contains(pc.buffs, b => b.name == "Damsel: Well Wishes");
        Assert.Null(GameManager.entityMap[3, 4]);
        bump("Damsel");
        click("Canvas/MiscMenu/MiscMenuInner/CloseButton");
        Assert.Null(GameManager.entityMap[3, 4]);
        Assert.Single(pc.buffs, b => b.name == "Damsel: Well Wishes");
        noErrors();
    }
}
