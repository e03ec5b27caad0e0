/*
 * Drives the title screen as a series of menus: the first tap, or the static tapBegin flag, opens
 * the save list, which leads on to character and buff selection and finally to the gameplay scene.
 * Start reads the sound settings, clears GameManager.initialBuffs and draws four random buffs from
 * each of two fixed pools. SetBuffs and SuperiorBuffs later copy those buffs onto button
 * components, and setInitialBuff adds the clicked one to GameManager. OnNextButtonPressed fades
 * between the entries of menus and records chosenIndex, which the Escape key in Update uses to
 * step back.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class TitleSceneController : MonoBehaviour
{
    /// <summary>
    /// Each class lists four variant names. OnClassChange loads them from Sprites/, and
    /// OnCharacterChange stores one in GameManager.chosenPlayer, which SetBuffs then loads from
    /// Prefabs/.
    /// </summary>
    private string[] knight = new string[]{"Player_Blue", "Player_Copper", "Player_Red", "Player_Silver"};
    private string[] ranger = new string[]{"Player_Ranger", "Player_Ranger_Blue", "Player_Ranger_Olive", "Player_Ranger_Purple"};
    private string[] templar = new string[]{"Player_Templar", "Player_Templar_Yellow", "Player_Templar_Blue", "Player_Templar_Grey"};
    private string[] dragoon = new string[]{"Player_Dragoon", "Player_Dragoon_Purple", "Player_Dragoon_Red", "Player_Dragoon_White"};

    public GameObject[] torches;

    private Buff[] normalBuffs;
    private Buff[] superiorBuffs;

    /// <summary>
    /// Start builds this in the order knight, templar, ranger, dragoon, which must match the class
    /// descriptions in OnClassChange.
    /// </summary>
    private string[][] characters;

    /// <summary>
    /// Holds the variant list of the current class and is set by OnClassChange.
    /// </summary>
    private string[] chosen;
    /// <summary>
    /// The menu last opened on the fading path of OnNextButtonPressed; Escape returns to
    /// chosenIndex - 1.
    /// </summary>
    private int chosenIndex;

    /// <summary>
    /// SetBuffs shows one of these lines at random each time the buff menu is filled.
    /// </summary>
    private string[] hoodedDialog = new string[]{
        "So you're collecting the relics... Hah. I think you need some help.",
        "Ah, so it's you. How can I \"Help\" you, my liege.",
        "Everything comes with a cost. But you can have some help for free.",
        "Don't disappoint the king. Take my help, and find the relics.",
        "Bring the relics back to the king at any cost. Here's some incentive.",
        "Select a parting gift. It will help you on your travels.",
        "You need to be a crafty rogue to survive out there. This will help you.",
        "I can provide you with a single buff. Choose one, then be on your way."};

    /// <summary>
    /// True when FileHandler has a save for GameManager.saveId; OnNextButtonPressed then sends menu
    /// indices above 1 straight to gameplay.
    /// </summary>
    public bool isContinue;
    public bool hasSaveId;

    public GameObject chosenMenu;

    public GameObject buffGroup2;
    public GameObject settings;

    public void getPrefs()
    {
        // A missing key reads as 0, so both sounds start unmuted, and any nonzero stored value
        // counts as muted.
        bool m = (PlayerPrefs.GetInt("MUTE_MUSIC") == 0 ? false : true);
        bool s = (PlayerPrefs.GetInt("MUTE_SOUND") == 0 ? false : true);
        settings.GetComponent<SettingsUIController>().setSound(s);
        settings.GetComponent<SettingsUIController>().setMusic(m);
        settings.GetComponent<SettingsUIController>().update();
    }

    void Start()
    {
        getPrefs();
        // Buffs picked on an earlier visit are dropped, as their buttons are offered afresh.
        GameManager.initialBuffs = new List<Buff>();
        fade.SetActive(true);
        MusicSingleton.playAudio("Haunted-Hollow_Title");
        characters = new string[][]{knight, templar, ranger, dragoon};
        normalBuffs = new Buff[]{
            new Buff(true, 0,1,1,1,0,0,0,0,3, "Shadow's Push", true),
            new Buff(true, 0,0,0,0,25,0,0,0,3, "Shadow's Push", true),
            new Buff(true, 0,0,0,0,0,0,15,0,3, "Shadow's Push", true),
            new Buff(true, 0,3,0,0,0,0,0,0,3, "Shadow's Push", true),
            new Buff(false, 100,0,0,0,0,0,0,0,0, "Buff", true),
            new Buff(false, 0,0,0,0,0,0,4,0,0, "Buff", true),
            new Buff(false, 0,0,0,3,0,0,0,0,0, "Buff", true),
            new Buff(false, 0,0,1,0,0,0,0,0,0, "Buff", true),
            new Buff(false, 0,1,0,0,0,0,0,0,0, "Buff", true),
            new Buff(false, 0,0,0,0,8,0,0,0,0, "Buff", true)
            };
        // Each pass drops one random entry until four remain, so six of the ten go and the rest
        // keep their list order. SetBuffs reads normalBuffs[i] for each child of BuffGroup1, so
        // that group may have no more than four children.
        while(normalBuffs.Length > 4){
            List<Buff> bList = new List<Buff>(normalBuffs);
            // The integer Random.Range excludes its upper bound, so idx is always a valid index.
            int idx = UnityEngine.Random.Range(0, bList.Count);
            bList.RemoveAt(idx);
            normalBuffs = bList.ToArray();
        }
        superiorBuffs = new Buff[]{
            new Buff(true, 0,5,5,5,0,0,0,0, UnityEngine.Random.Range(5,8), "Deluxe Shadow's Push", true),
            new Buff(true, 0,0,0,0,50,0,0,0,UnityEngine.Random.Range(5,8), "Deluxe Shadow's Push", true),
            new Buff(true, 0,0,0,0,0,0,30,0,UnityEngine.Random.Range(5,8), "Deluxe Shadow's Push", true),
            new Buff(true, 0,7,0,0,0,0,0,0,UnityEngine.Random.Range(5,8), "Deluxe Shadow's Push", true),
            new Buff(false, 750,0,0,0,0,0,0,0,0, "Buff", true),
            new Buff(false, 0,0,0,0,0,0,10,0,0, "Buff", true),
            new Buff(false, 0,0,0,5,0,0,0,0,0, "Buff", true),
            new Buff(false, 0,0,2,0,0,0,0,0,0, "Buff", true),
            new Buff(false, 0,2,0,0,0,0,0,0,0, "Buff", true),
            new Buff(false, 0,0,0,0,8,0,0,0,0, "Buff", true)
            };
        // Trimmed the same way as normalBuffs; SuperiorBuffs needs buffGroup2 to have no more than
        // these four children.
        while(superiorBuffs.Length > 4){
            List<Buff> bList = new List<Buff>(superiorBuffs);
            int idx = UnityEngine.Random.Range(0, bList.Count);
            bList.RemoveAt(idx);
            superiorBuffs = bList.ToArray();
        }
        fade.SetActive(true);
        // Fades the overlay from opaque to clear over one second.
        LeanTween.alpha(fade.GetComponent<Image>().rectTransform, 0f, 1f);
        GetComponent<GoogleAPIController>().requestBanner();
        // Any non-empty saveId counts here even when no file exists for it; isContinue checks for
        // the file itself.
        hasSaveId = !GameManager.saveId.Equals(string.Empty);
        isContinue = FileHandler.Instance.hasSaveId(GameManager.saveId);
        // tapBegin is static, so after the first tap it stays set when this scene loads again and
        // the tap screen is skipped. Menu 1 opens if a save id is set, otherwise the save list at
        // menu 0.
        if(tapBegin){
            OnNextButtonPressed((hasSaveId ? 1 : 0));
        }
        GameObject.Find("Logo").GetComponent<UITweenEffects>().beginScaleUpDown(0.05f,2f);
    }

    public void OnUnlockBuffsPressed()
    {
        MusicSingleton.playSoundOnce("button");
        // The label doubles as the loading state: the delayed check below only acts while it still
        // reads Loading ad...
        GameObject.Find("UnlockBuffGroup").GetComponentInChildren<Text>().text = "Loading ad...";
        GameObject.Find("UnlockBuffGroup").GetComponentInChildren<Button>().interactable = false;
        GetComponent<GoogleAPIController>().requestRewardAd(GoogleAPIController.rewardType.BUFF);
        System.Action _check = delegate()
        {
            // GameObject.Find skips inactive objects. If SuperiorBuffs has hidden the group in the
            // meantime, this returns null and nothing is reset.
            if(GameObject.Find("UnlockBuffGroup") != null && GameObject.Find("UnlockBuffGroup").GetComponentInChildren<Text>().text.Equals("Loading ad..."))
            {
                GameObject.Find("UnlockBuffGroup").GetComponentInChildren<Text>().text = "Could not load ad. Try again?";
                GameObject.Find("UnlockBuffGroup").GetComponentInChildren<Button>().interactable = true;
            }
        };
        // If the label is still unchanged after three seconds, the button is enabled again with a
        // retry prompt.
        StartCoroutine(TimerUtil.DelaySeconds(_check, 3f));
    }

    public void DeleteSave()
    {
        // Rebuilding the list straight away removes the deleted entry from the menu.
        FileHandler.Instance.Delete(GameManager.saveId);
        LoadSaveFileScreen();
    }

    public void LoadSaveFileScreen()
    {
        // Saves first, then LoadAll reads every save back.
        FileHandler.Instance.Save();
        PlayerSaveData.SaveList savelist = FileHandler.Instance.LoadAll();
        if(savelist != null && savelist.purchasedAdFree){
            // This only turns ads off; a list without the purchase flag leaves showAds unchanged.
            GoogleAPIController.showAds = false;
        }
        
        // Clears earlier entries so that repeated calls, such as from DeleteSave, don't stack
        // duplicates. Destroy takes effect at the end of the frame.
        foreach(Transform t in chosenMenu.transform.Find("SaveMenuInner"))
        {
            Destroy(t.gameObject);
        }
        if(savelist != null)
        {
            foreach(PlayerSaveData save in savelist.list)
            {
                // Adds one button per save, labelled with its character type and showing a sprite
                // from Sprites/ named after the save. The button's SaveFileContainer keeps the
                // save data.
                GameObject saveFile = GameManager.inst("SaveFile");
                saveFile.transform.SetParent(chosenMenu.transform.Find("SaveMenuInner"));
                saveFile.transform.localScale = Vector3.one;
                saveFile.GetComponentInChildren<Text>().text = "Continue with " + save.myCharacterType;
                saveFile.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + save.name);
                saveFile.GetComponent<SaveFileContainer>().saveData = save;
            }
        }
        // A New Game slot is added while fewer than six saves exist or no list could be loaded;
        // with six saves only the existing ones are shown. Its null saveData marks it as new, and
        // its image is removed.
        if(savelist == null || savelist.list.Count < 6)
        {
            GameObject saveFile = GameManager.inst("SaveFile");
            saveFile.transform.SetParent(chosenMenu.transform.Find("SaveMenuInner"));
            saveFile.transform.localScale = Vector3.one;
            saveFile.GetComponentInChildren<Text>().text = "New Game";
            Destroy(saveFile.transform.Find("Image").gameObject);
            saveFile.GetComponent<SaveFileContainer>().saveData = null;
        }

    }

    public void OnNextButtonPressed(int current)
    {
        if(GameObject.Find("BeginText") != null)
            Destroy(GameObject.Find("BeginText"));
        // Each torch bursts 500 particles on every menu change.
        foreach(GameObject t in torches)
        {
            t.GetComponent<ParticleSystem>().Emit(500);
        }
        // With a save to continue, indices above 1 skip the menus: for example, isContinue with
        // current 2 goes straight to PlayDirect. Every other case shows menu current.
        if(!isContinue || current <= 1)
        {
            MusicSingleton.playSoundOnce("button");
            // Set before the fade, so Escape steps back from this menu even while it is still
            // fading.
            chosenIndex = current;
            // The menu now on screen fades to clear over one second, and the switch to the new
            // menu happens only when that finishes.
            LeanTween.alpha(chosenMenu.GetComponent<Image>().rectTransform, 0f, 1f).setOnComplete( delegate()
            {
                // Only the entry at current stays active; every other menu is switched off.
                for(int i = 0; i < menus.Length; i++)
                {
                    if(i == current)
                    {
                        menus[i].SetActive(true);
                    }
                    else
                    {
                        menus[i].SetActive(false);
                    }
                }
                chosenMenu = menus[current];
                // The new menu fades in over 0.1 s and this inner switch runs once that finishes.
                // The switch below runs as soon as the menu is activated.
                LeanTween.alpha(menus[current].GetComponent<Image>().rectTransform, 1f, 0.1f).setOnComplete( delegate()
                {
                    switch(current)
                    {
                        case 0:
                            LoadSaveFileScreen();
                            break;
                        case 1:
                            // Reads Continue when a save file exists for saveId, otherwise New
                            // Game.
                            GameObject.Find("PlayButton").GetComponentInChildren<Text>().text = (!isContinue ? "New Game" : "Continue");
                            break;
                        case 2:
                            if(!isContinue)
                            {
                                // Dims every Selector-tagged box to 10% alpha when a new character
                                // is being picked.
                                GameObject[] boxes = GameObject.FindGameObjectsWithTag("Selector");
                                foreach (GameObject box in boxes)
                                {
                                    Color c = box.GetComponent<Image>().color;
                                    c.a = 0.1f;
                                    box.GetComponent<Image>().color = c;
                                }
                            }
                            break;
                        case 3:
                            SetBuffs();
                            break;
                    }
                });
            switch(current)
                {
                    case 0:
                        break;
                    case 1:
                        GameObject.Find("PlayButton").GetComponentInChildren<Text>().text = (!isContinue ? "New Game" : "Continue");
                        break;
                    case 2:
                        if(isContinue)
                            PlayDirect();
                        else
                        {
                            // Resets to the first class and its first variant, so
                            // GameManager.chosenPlayer is set before SetBuffs loads its prefab.
                            OnClassChange(0);
                            OnCharacterChange(0); 
                        }
                        break;
                    case 3:
                        SetBuffs();
                        break;
                }
            });
            
        }
        else{
            // Continuing a save with a later menu index starts the game without showing any menu.
            PlayDirect();
        }
    }

    public void SuperiorBuffs()
    {
        // Hiding the unlock group also makes the pending ad check in OnUnlockBuffsPressed find
        // nothing and leave the group alone.
        GameObject.Find("UnlockBuffGroup").SetActive(false);
        buffGroup2.SetActive(true);
        for(int i = 0; i < buffGroup2.transform.childCount; i++)
        {
            GameObject h = buffGroup2.transform.GetChild(i).gameObject;
            // Child i gets superiorBuffs[i], and its label shows that buff's ToString text.
            h.GetComponent<BuffButton>().b = superiorBuffs[i];
            h.GetComponentInChildren<Text>().text = h.GetComponent<BuffButton>().b.ToString();
        }
    }

    private void SetBuffs(){
        GameObject menu3 = GameObject.Find("Menu3");
        GameObject player = GameObject.Find("PlayerImageDialogue");
        // Shows the chosen character's prefab sprite, so chosenPlayer must name a prefab under
        // Prefabs/ that has a SpriteRenderer.
        player.GetComponent<Image>().sprite = Resources.Load<GameObject>("Prefabs/" + GameManager.chosenPlayer).GetComponent<SpriteRenderer>().sprite;
        // Taking the absolute value and then negating keeps x negative however often this runs, so
        // the portrait stays mirrored instead of flipping back on each call.
        player.transform.localScale = new Vector3(Mathf.Abs(player.transform.localScale.x) * -1, player.transform.localScale.y, player.transform.localScale.z);
        menu3.transform.Find("Text").GetComponent<Text>().text = hoodedDialog[Random.Range(0, hoodedDialog.Length)];
        for(int i = 0; i < menu3.transform.Find("BuffGroup1").transform.childCount; i++)
        {
            GameObject g = menu3.transform.Find("BuffGroup1").transform.GetChild(i).gameObject;
            g.GetComponent<BuffButton>().b = normalBuffs[i];
            g.GetComponentInChildren<Text>().text = g.GetComponent<BuffButton>().b.ToString();
        }
    }
    public void setInitialBuff(int i)
    {

        // The pressed button is the current selection and its parent is the buff group; i picks a
        // child of that group, so the index each button passes must match its position.
        Transform go = EventSystem.current.currentSelectedGameObject.transform.parent;
        GameManager.initialBuffs.Add(go.GetChild(i).GetComponent<BuffButton>().b);
        MusicSingleton.playSoundOnce("UI_Quirky1_PurchaseComplete");
        // Disables every button in the group, so only one pick per group is allowed; the picks are
        // cleared only when Start runs again.
        foreach(Transform t in go)
        {
            t.GetComponent<Button>().interactable = false;
        }
    }

    public void PlayDirect()
    {
        // Ads are destroyed now and again after 1.5 s, while the one-second fade is running.
        GetComponent<GoogleAPIController>().destroyAds();
        StartCoroutine(TimerUtil.DelaySeconds( delegate()
        {
            GetComponent<GoogleAPIController>().destroyAds();
        }, 1.5f));
        MusicSingleton.playSoundOnce("PowerUp19_levelclear");
        // The scene loads only once the overlay is fully opaque.
        LeanTween.alpha(fade.GetComponent<Image>().rectTransform, 1f, 1f).setOnComplete( delegate()
        {
            SceneManager.LoadScene("GameplayScene");
        });
    }

    public void OnTutorialButtonPressed()
    {
        MusicSingleton.playSoundOnce("button");
        LeanTween.alpha(fade.GetComponent<Image>().rectTransform, 1f, 1f).setOnComplete( delegate()
        {
            SceneManager.LoadScene("TutorialScene");
        });
    }

    public void OnClassChange(int i)
    {
        MusicSingleton.playSoundOnce("button");
        // i follows the order of characters: 0 knight, 1 templar, 2 ranger, 3 dragoon, matching
        // the texts below.
        chosen = characters[i];
        // CharSelect2 needs at least four children, one for each variant.
        for(int idx = 0; idx < 4; idx++)
        {
            GameObject.Find("CharSelect2").transform.GetChild(idx).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + chosen[idx]);
        }
        string t = string.Empty;
        switch(i) 
        {
            case 0:
                t = "KNIGHT class. Well rounded fighters that mainly focus on building health to survive til the very end.";
                break;
            case 1:
                t = "TEMPLAR class. Bulky warrior that focuses on steely defense, foregoing traditional attack power.";
                break;
            case 2:
                t = "RANGER class. Skilled duelist whose distinct focus on attack and accuracy make them a deadly physical force.";
                break;
            case 3:
                t = "DRAGOON class. Fast-moving militant with a penchant for dealing multiple hits and outrunning enemies.";
                break;
        }
        GameObject.Find("CharacterDesc").GetComponent<Text>().text = t;
        // Changing class resets the variant to the first one of the new class, so chosenPlayer
        // isn't left holding a name from the previous class.
        OnCharacterChange(0);
    }

    public void OnCharacterChange(int i)
    {
        MusicSingleton.playSoundOnce("button");
        // chosen must already be set by OnClassChange; i indexes its four variants.
        GameManager.chosenPlayer = chosen[i];
        
    }

    public void OnArenaButtonPressed()
    {
    }

    public void OnProfileButtonPressed()
    {
    }

    public void OnCreditsButtonPressed()
    {
        SceneManager.LoadScene("CreditsScene");
    }

    public void OnSettingsButtonPressed()
    {
        settings.SetActive(true);
    }

    public void OnExitButtonPressed()
    {
        MusicSingleton.playSoundOnce("button");
        GetComponent<GoogleAPIController>().destroyAds();
        LeanTween.alpha(fade.GetComponent<Image>().rectTransform, 1f, 1f).setOnComplete( delegate()
        {
            Application.Quit();
        });
    }

    public GameObject[] menus;
    public static bool tapBegin;
    public GameObject fade;
    // Update is called once per frame
    void Update()
    {
        // The first click or touch anywhere leaves the tap screen for the save list; later clicks
        // do nothing here.
        if(Input.GetMouseButtonDown(0) && !tapBegin)
        {
            tapBegin = true;
        
            Destroy(GameObject.Find("BeginText"));
            Destroy(GameObject.Find("SparkleSystem"));
            OnNextButtonPressed(0);
        }
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape goes back one menu, and quits the app from the first menu.
            if(chosenIndex > 0)
            {
                OnNextButtonPressed(chosenIndex - 1);
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
