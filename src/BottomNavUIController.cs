/*
 * Keeps the bottom bar in step with the player. Quick-item slots show the inventory's consumables,
 * then weapons, then armor, and each slot button is rebound to use or equip its item. The ability
 * panels show the player skill and the weapon's tool ability with their cooldowns. Awake caches
 * the bar root before anything else, and pc is read from GameManager.player in Start, or lazily by
 * either update method. Every click handler ends by calling updateBottomNav again, which rebuilds
 * the slot list and all listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BottomNavUIController : MonoBehaviour
{
    GameObject bottomNav;

    /// <summary>
    /// The cached PlayerController; both update methods fill it in when they run before Start.
    /// </summary>
    PlayerController pc;
    void Awake()
    {
        bottomNav = findInner("BottomNav", "BottomNavInner");
    }

    // Use this for initialization
    void Start()
    {
        pc = GameManager.player.GetComponent<PlayerController>();
        updateBottomNav();
    }

    public GameObject findInner(params string[] progression)
    {
        return findInner(gameObject, progression);
    }

    /// <summary>
    /// Descends one named child per argument from go. An empty list returns go, and a missing name
    /// throws because Transform.Find returns null.
    /// </summary>
    public GameObject findInner(GameObject go, params string[] progression)
    {
        for (int i = 0; i < progression.Length; i++)
        {
            go = go.transform.Find(progression[i]).gameObject;
        }

        return go;
    }

    public void OnAbilityButtonPressed()
    {
        GameManager.player.GetComponent<PlayerController>().useToolAbility();
    }

    public void OnPlayerAbilityButtonPressed()
    {
        PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        // Only fires when the skill is off cooldown and not already active; the particle is
        // parented to the player so it follows them.
        if (pc.mySkill.cooldown == 0 && !pc.mySkill.activated) {
            pc.mySkill.activated = true;
            GameObject particle = GameManager.inst("Particles/AbilityParticles");
            particle.transform.position = GameManager.player.transform.position;
            particle.transform.SetParent(GameManager.player.transform);
        }
    }

    /// <summary>
    /// Refreshes only the two ability panels, leaving the quick-item slots as they are, and bounces
    /// each panel while its ability is ready.
    /// </summary>
    public void updateBottomNavShallow()
    {
        if(pc == null)
        {
            pc = GameManager.player.GetComponent<PlayerController>();
        }
        
        findInner(bottomNav, "PlayerAbility", "Text").GetComponent<Text>().text = pc.mySkill.cooldown <= 0 ? "Ready!" :"" + pc.mySkill.cooldown;
        if(pc.mySkill.cooldown == 0)
        {
            findInner(bottomNav, "PlayerAbility").GetComponent<UITweenEffects>().startBounce();
        }
        else
        {
            findInner(bottomNav, "PlayerAbility").GetComponent<UITweenEffects>().stopBounce();
        }
        findInner(bottomNav, "PlayerAbility", "Ability_marker_2").GetComponent<Text>().text = pc.mySkill.skillName;
        // An empty skill sprite name falls back to the 'pixel' sprite.
        findInner(bottomNav, "PlayerAbility", "PlayerAbilityInner", "Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + (pc.mySkill.sprite.Length > 0 ? pc.mySkill.sprite : "pixel"));
        findInner(bottomNav, "WeaponAbility", "Text").GetComponent<Text>().text = pc.weapon == null || pc.weapon.toolAbility.name.Length <= 0 ? "" : (pc.weapon.toolAbility.cooldown) != 0 ? "" + (pc.weapon.toolAbility.cooldown) : "Ready!";
        // The weapon panel counts as ready only with a weapon, a non-empty ability name and a
        // cooldown of exactly 0.
        if (pc.weapon == null || pc.weapon.toolAbility.name.Length <= 0 || (pc.weapon.toolAbility.cooldown) != 0)
        {
            findInner(bottomNav, "WeaponAbility").GetComponent<UITweenEffects>().stopBounce();
        }
        else
        {
            findInner(bottomNav, "WeaponAbility").GetComponent<UITweenEffects>().startBounce();
        }
        findInner(bottomNav, "WeaponAbility", "Ability_marker_2").GetComponent<Text>().text = pc.weapon == null ? "" : (pc.weapon.toolAbility.name);

        findInner(bottomNav, "WeaponAbility", "Text").GetComponent<Text>().text = pc.weapon == null || pc.weapon.toolAbility.name.Length <= 0 ? "" : (pc.weapon.toolAbility.cooldown) != 0 ? "" + (pc.weapon.toolAbility.cooldown) : "Ready!";


        findInner(bottomNav, "WeaponAbility", "Ability_marker_2").GetComponent<Text>().text = pc.weapon == null ? "" : (pc.weapon.toolAbility.name);
        findInner(bottomNav, "WeaponAbility", "WeaponAbilityInner", "Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + (pc.weapon == null ? "pixel" : pc.weapon.toolAbility.sprite));
        // Black marks an empty weapon panel and white a usable one.
        findInner(bottomNav, "WeaponAbility", "WeaponAbilityInner", "Image").GetComponent<Image>().color = pc.weapon == null || pc.weapon.toolAbility.name.Length <= 0 ? Color.black : Color.white;
    }
    public void updateBottomNav()
    {
        
        if(pc == null)
        {
            pc = GameManager.player.GetComponent<PlayerController>();
        }

        // Slot order is consumables first, then weapons, then armor, each in inventory order. With
        // two consumables and one weapon, slots 0 and 1 hold the consumables and slot 2 holds the
        // weapon.
        List<Item> consumables = pc.inventory.Where(item => item is Consumable).ToList();
        consumables.AddRange(pc.inventory.Where(item => item is Weapon).ToArray());
        consumables.AddRange(pc.inventory.Where(item => item is Armor).ToArray());
        for (int i = 0; i < bottomNav.transform.Find("QuickItems").transform.childCount; i++)
        {
            
            GameObject bot = bottomNav.transform.Find("QuickItems").transform.GetChild(i).gameObject;
            // Clearing first keeps listeners from piling up across refreshes, since every refresh
            // adds a new one to each filled slot.
            bot.GetComponent<Button>().onClick.RemoveAllListeners();
            
            if (i < consumables.Count)
            {
                // The for-loop variable is shared by all iterations, so the handler needs its own
                // copy of the slot index.
                int tempInt = i;
                bot.GetComponent<Button>().onClick.AddListener(()=>
                {
                    // The handler indexes the list built in this refresh, so it acts on the item
                    // shown when the slot was last filled.
                    if (consumables[tempInt] is Weapon)
                    {
                        // The equipped weapon goes back into the inventory as a single copy before
                        // the clicked one is equipped. For example, clicking a stack of 3 while
                        // another weapon is equipped leaves 2 in the stack and adds the old weapon
                        // with amount 1.
                        if (pc.weapon != null)
                        {
                            Weapon lastWeapon = new Weapon(pc.weapon);
                            lastWeapon.amount = 1;

                            pc.addToInventory(lastWeapon);
                        }
                        MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
                        GameManager.tapParticles();
                        Weapon tempWeapon = new Weapon((Weapon)consumables[tempInt]);
                        tempWeapon.amount = 1;
                        pc.equipWeapon(tempWeapon);


                        pc.removeFromInventory(consumables[tempInt], 1);

                        MusicSingleton.playSoundOnce("button");
                        GetComponent<TopNavUIController>().updateTopNav();
                        GetComponent<UICanvasController>().updateInventory();
                        updateBottomNav();
                    }
                    else if (consumables[tempInt] is Armor)
                    {
                        if (pc.armor != null)
                        {
                            Armor lastArmor = new Armor(pc.armor);
                            lastArmor.amount = 1;
                            pc.addToInventory(lastArmor);
                        }
                        MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
                        GameManager.tapParticles();
                        // Armor swaps the same way: a one-item copy is equipped and one is removed
                        // from the stack.
                        Armor tempArmor = new Armor((Armor)consumables[tempInt]);
                        tempArmor.amount = 1;
                        pc.equipArmor(tempArmor);
                        pc.removeFromInventory(consumables[tempInt], 1);

                        MusicSingleton.playSoundOnce("button");

                        GetComponent<TopNavUIController>().updateTopNav();
                        GetComponent<UICanvasController>().updateInventory();
                        updateBottomNav();
                    }
                    else if (consumables[tempInt] is Consumable)
                    {
                        // A false result leaves the inventory and the bar untouched.
                        bool result = ((Consumable)consumables[tempInt]).useItem();
                        if (result)
                        {
                            MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
                            GameManager.tapParticles();

                            pc.removeFromInventory(new KeyValuePair<string, int>(consumables[tempInt].itemName, 1));
                            // Once the last one is used, the stale list entry is cleared.
                            if (!pc.inventory.Contains(consumables[tempInt]))
                            {
                                consumables[tempInt] = null;
                            }
                            GetComponent<UICanvasController>().updateInventory();
                            updateBottomNav();
                        }
                    }
                });
                bot.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + consumables[i].sprite);
                bot.transform.Find("Image").GetComponent<Image>().color = Color.white;
                bot.GetComponentInChildren<Text>().text = "" + consumables[i].amount;
                
            }
            else
            {
                // Slots past the end of the list are blanked with the 'pixel' sprite, a black tint
                // and no count.
                bot.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + ("pixel"));
                bot.transform.Find("Image").GetComponent<Image>().color = Color.black;
                bot.GetComponentInChildren<Text>().text = "";

            }

        }

        // Unlike updateBottomNavShallow, this full refresh sets the texts and weapon images but
        // not the player skill sprite or the bounce effects.
        findInner(bottomNav, "PlayerAbility", "Text").GetComponent<Text>().text = pc.mySkill.cooldown <= 0 ? "Ready!" : "" + (pc.mySkill.cooldown);
        findInner(bottomNav, "PlayerAbility", "Ability_marker_2").GetComponent<Text>().text = ("" + (pc.mySkill.skillName));
        findInner(bottomNav, "WeaponAbility", "Text").GetComponent<Text>().text = pc.weapon == null || pc.weapon.toolAbility.name.Length <= 0 ? "" : (pc.weapon.toolAbility.cooldown) != 0 ? "" + (pc.weapon.toolAbility.cooldown) : "Ready!";
        findInner(bottomNav, "WeaponAbility", "Ability_marker_2").GetComponent<Text>().text = pc.weapon == null ? "" : (pc.weapon.toolAbility.name);
        findInner(bottomNav, "WeaponAbility", "WeaponAbilityInner", "Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + (pc.weapon == null ? "pixel" : pc.weapon.toolAbility.sprite));
        findInner(bottomNav, "WeaponAbility", "WeaponAbilityInner", "Image").GetComponent<Image>().color = pc.weapon == null || pc.weapon.toolAbility.name.Length <= 0 ? Color.black : Color.white;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
