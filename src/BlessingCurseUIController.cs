/*
 * Runs the blessing and curse shrine menu. init builds fresh tables of Buff values scaled by
 * level, gold or health, rolls a price and a greeting, and rolls in advance which effects will be
 * granted: one good roll, plus one bad roll for a curse. Paying through OnSelectButtonPressed
 * deducts the price, hides the menu, drops the calling entity from GameManager.entityMap and
 * starts delayPerformBuffs, which applies the stored rolls one step at a time. init must run
 * before either button handler, since both read the cost, rolls and caller it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlessingCurseUIController : MonoBehaviour
{
    /// <summary>
    /// Effects that run directly instead of through a Buff object. setConditions rolls over these
    /// after goodBuffs, so a good roll of goodBuffs.Length or more picks from here.
    /// </summary>
    public static UnityEngine.Events.UnityAction[] goodBuffImmediate =
        {
                Buff.harvestAll,
                Buff.killAllMonsters,
                Buff.randomEquip,
                Buff.harvestLevelUp,
                Buff.doubleItem,
                Buff.randomItem};
    /// <summary>
    /// The curse counterparts, reached the same way: a bad roll at or past badBuffs.Length indexes
    /// into this array.
    /// </summary>
    public static UnityEngine.Events.UnityAction[] badBuffImmediate =
    {
                Buff.loseRandomItem,
                Buff.weaponBreak,
                Buff.monsterSpawn
            };

    public GameObject blessingCurseMenu;
    /// <summary>
    /// Rebuilt by every init call, so amounts that read gold, health or the current level reflect
    /// the moment the menu opens, not the moment the effect lands.
    /// </summary>
    private Buff[] goodBuffs;
    private Buff[] badBuffs;
    private bool isBlessing;
    /// <summary>
    /// The entity that opened the menu; a paid use removes it from the entity map by its c
    /// coordinates.
    /// </summary>
    private GameObject caller;
    /// <summary>
    /// The price rolled in init and shown in the title; OnSelectButtonPressed compares the player's
    /// gold against it.
    /// </summary>
    private int cost;
    private string[] phrasesCurse = { "I will grant your wildest dreams. There may be some unwanted side-effects, though.",
                                           "Worship the Dieties of Darkness, and you will be rewarded.",
                                           "A gift and a curse, isn't that way they say? Roll the dice and receive yours.",
                                              "Say, feeling lucky? I provide a buff and a debuff, for a price",
                                           "Let me help you on your quest. No refunds, though"};
    private string[] phrasesBlessing = { "For a small pittance, I will provide you with a blessing, no strings attached!",
                                           "Would you like a blessing to make your journey easier?",
                                           "Just a travelling priest, at your service! Let me gift you some power.",
                                           "Do not be led astray, the fate of the world depends on you. Let me help you out.",
                                           "For a small fee, I can give you a blessing of power and luck!"};

    /// <summary>
    /// Indices rolled by setConditions: entry 0 is always the good roll, and entry 1, present only
    /// for curses, is the bad roll.
    /// </summary>
    List<int> buffs = new List<int>();

    // Use this for initialization
    void Start()
    {
        
    }

    public GameObject findInner(params string[] progression)
    {
        return findInner(gameObject, progression);
    }

    /// <summary>
    /// Walks down the hierarchy one child name at a time, starting at go. With no names it returns
    /// go itself; a missing name makes Transform.Find return null, so the .gameObject access
    /// throws.
    /// </summary>
    public GameObject findInner(GameObject go, params string[] progression)
    {
        for (int i = 0; i < progression.Length; i++)
        {
            go = go.transform.Find(progression[i]).gameObject;
        }

        return go;
    }

    public void init(bool isBlessing, GameObject caller)
    {
        // Eleven blessing entries. Several scale with GameManager.currentLevel + 1, so the second
        // entry's amount is 215 on level 0 and 645 on level 2; another uses maxHealth minus
        // health, which is 0 at full health.
        goodBuffs = new Buff[]{ new Buff(true, 0, 0,0,
                                0,50, 0,0,0, 3,"Blessing",true),
                                new Buff(false, 215*(GameManager.currentLevel+1),0,0,0,0, 0,0,0, 0,"Blessing",true),
                                new Buff(false, 0,0,0,0, (int)(10.0f*(Random.value*(GameManager.currentLevel+1))), 0,0,0, 0,"Blessing",true),
                                new Buff(false, 0,0,0,0,0, 0,GameManager.currentLevel+1,0, 0,"Blessing",true),
                                new Buff(true, 0,Random.Range(1,4),
                                Random.Range(0,3),Random.Range(2,5),0, 0,0,0, 5,"Blessing",true),
                                new Buff(true, 0,Random.Range(3,7),
                                Random.Range(2,6),Random.Range(0,3),0, 0,0,50, 0,"Blessing",true),
                                new Buff(false, 0,0,0,0,0,
                                GameManager.player.GetComponent<PlayerController>().maxHealth-GameManager.player.GetComponent<PlayerController>().health, 0,0, 0,"Blessing",true),
                                new Buff(true, 0,0,0,3+(GameManager.currentLevel+1), 0, 0,0,0, 3,"Blessing",true),
                                new Buff(true, 0,0,3+(GameManager.currentLevel+1),0, 0, 0,0,0, 3,"Blessing",true),
                                new Buff(true, 0,3+(GameManager.currentLevel+1),0,0, 0, 0,0,0, 3,"Blessing",true),
                                new Buff(true, 0,0,0,0, 0, 0,10*(GameManager.currentLevel+1),0, 3," Blessing",true)
                            };
        // Sixteen curse entries. The first three are built from the negated whole, half and third
        // of the gold by integer division, so 7 gold gives -7, -3 and -2; the last uses -(health -
        // 1), which is -9 at 10 health.
        badBuffs = new Buff[]{
                                 new Buff(false, -GameManager.player.GetComponent<PlayerController>().gold,0,0,0, 0, 0,0,0, 0, "Hexed",false),
                                 new Buff(false, -GameManager.player.GetComponent<PlayerController>().gold/2,0,0,0, 0, 0,0,0, 0, "Hexed",false),
                                 new Buff(false, -GameManager.player.GetComponent<PlayerController>().gold/3,0,0,0, 0, 0,0,0, 0, "Hexed",false),
                                 new Buff(false, 0,0,-1,0, 0, 0,0,0, 0, "Hexed",false),
                                 new Buff(false, 0,0,0,-1, 0, 0,0,0, 0, "Hexed",false),
                                 new Buff(false, 0,0,0,0, 0, -1,0,0, 0, "Hexed",false),
                 new Buff(false, 0,0,0,0,0, 0,-1,0, 0, "Hexed",false),
                                 new Buff(true, 0,-1*(GameManager.currentLevel+1),0,0, 0, 0,0,0, 2, "Hexed",false),
                                 new Buff(true, 0,0,-2*(GameManager.currentLevel+1),0, 0, 0,0,0, 3, "Hexed",false),
                                 new Buff(true, 0,0,0,-3*(GameManager.currentLevel+1), 0, 0,0,0, 4, "Hexed",false),
                                 new Buff(false, 0,0,0,0, -1*(GameManager.currentLevel+1), 0,0,0, 0, "Hexed",false),
                                         new Buff(true, 0,-2*(GameManager.currentLevel+1),0,0,0, 0,0,0, 3, "Hexed",false),
                                 new Buff(true, 0,0,-3*(GameManager.currentLevel+1),0,0, 0, 0,0, 4, "Hexed",false),
                                         new Buff(true, 0,0,0,-4*(GameManager.currentLevel+1), 0, 0,0,0, 5, "Hexed",false),
                                 new Buff(false, 0,0,0,0, -2*(GameManager.currentLevel+1), 0,0,0, 0, "Hexed",false),
                                 new Buff(false, 0,0,0,0,0,-(GameManager.player.GetComponent<PlayerController>().health-1
                                 ), 0,0, 0, "Hexed",false)
                    };

        this.isBlessing = isBlessing;
        this.caller = caller;

        blessingCurseMenu.SetActive(true);
        GetComponent<UICanvasController>().playerMovementLockedByMenu();
        PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        // A share of gold between a half and a fifth, clamped to 0..100 and truncated: 300 gold
        // with a divisor of 3 gives 100. A blessing then adds 1 + gold/3, giving 201 for the same
        // 300 gold, and 1 even at 0 gold.
        cost = (int)Mathf.Min(Mathf.Max(0, pc.gold/Random.Range(2f,5f)), 100);
        if(isBlessing)
        {
            cost += 1 + (int)(pc.gold/3f);
        }

        findInner(blessingCurseMenu, "BCMenuInner","Title").GetComponent<Text>().text = (!isBlessing ? ("Heretic: "+phrasesCurse[Random.Range(0, phrasesCurse.Length)]) : ("Priest: "+phrasesBlessing[Random.Range(0, phrasesBlessing.Length)]))
         +"\nPay "+cost+" Gold?";
        // The rolls are fixed here, before payment, and only applied later by delayPerformBuffs.
        buffs = setConditions();
    }


    public List<int> setConditions()
    {
        List<int> todo = new List<int>();
        // With 11 good Buffs and 6 immediate actions this is 0..16; a roll of 13 maps to
        // goodBuffImmediate[2].
        todo.Add(Random.Range(0, goodBuffs.Length + goodBuffImmediate.Length));
        if (!isBlessing)
        {
            // Curses add a second roll over 16 Buffs and 3 actions, giving 0..18; a roll of 17
            // becomes badBuffImmediate[1].
            todo.Add(Random.Range(0, badBuffs.Length + badBuffImmediate.Length));
        }

        return todo;
    }

    public void OnCloseButtonPressed()
    {
        blessingCurseMenu.SetActive(false);
        GetComponent<UICanvasController>().playerMovementLockedByMenu();
    }

    /// <summary>
    /// Applies the roll at index i inside a callback handed to TimerUtil.DelaySeconds with 0.4,
    /// then calls itself with i + 1 on the same list. Once i passes the end of the list, it
    /// refreshes the top bar instead, and that is the first refresh that shows every applied
    /// effect.
    /// </summary>
    public void delayPerformBuffs(int i, List<int> buffs = null)
    {
        buffs = buffs ?? this.buffs; // The rolls paid for, not those of a menu opened since.
         PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        StartCoroutine(TimerUtil.DelaySeconds(() =>
        {
            if (i < buffs.Count)
            {
                
                int tempBuff = buffs[i];
                // Position, not value, decides the table: index 0 reads the good tables, and any
                // later index reads the bad ones.
                if (i == 0)
                {
                    if (tempBuff < goodBuffs.Length)
                    {
                        goodBuffs[tempBuff].applyBuff(pc);
                    }
                    else
                    {
                        tempBuff -= goodBuffs.Length;
                        goodBuffImmediate[tempBuff]();
                    }
                }
                else
                {
                    if (tempBuff < badBuffs.Length)
                    {
                        badBuffs[tempBuff].applyBuff(pc);
                    }
                    else
                    {
                        tempBuff -= badBuffs.Length;
                        badBuffImmediate[tempBuff]();
                    }
                }
                i++;
                delayPerformBuffs(i, buffs);
            }
            else
            {
                GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
            }
        },0.4f));



    }

    /// <summary>
    /// The stats and top bar refreshed here are updated before the delayed effects apply; the
    /// refresh at the end of delayPerformBuffs covers those effects.
    /// </summary>
    public void OnSelectButtonPressed()
    {
        PlayerController pc = GameManager.player.GetComponent<PlayerController>();
        if (pc.gold >= cost)
        {
            MusicSingleton.playSoundOnce("UI_Quirky1_PurchaseComplete");
            blessingCurseMenu.SetActive(false);
            GetComponent<UICanvasController>().playerMovementLockedByMenu();
            pc.gold -= cost;
            delayPerformBuffs(0);
            pc.setStats();

            GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();

            // Drops the calling entity from GameManager.entityMap at its stored c.x and c.y once
            // payment succeeds.
            GameManager.removeInLocation(GameManager.entityMap, caller.GetComponent<Entity>().c.x, caller.GetComponent<Entity>().c.y);
        }
        else
        {
            MusicSingleton.playSoundOnce("decline");
            findInner(blessingCurseMenu, "BCMenuInner", "Title").GetComponent<Text>().text = "Sorry but you don't have enough gold to pay for my services...";
            // After 2 seconds the refusal is replaced by a newly picked phrase and the same price.
            StartCoroutine(TimerUtil.DelaySeconds(() =>
            {
                findInner(blessingCurseMenu, "BCMenuInner","Title").GetComponent<Text>().text = (!isBlessing ? (phrasesCurse[Random.Range(0, phrasesCurse.Length)]) : (phrasesBlessing[Random.Range(0, phrasesBlessing.Length)]))
         + "\nPay " + cost + " Gold?";
            }, 2));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
