/*
 * Shows the player's floor, gold, stats, harvest progress and equipped items in the top bar. Awake
 * caches TopNavInner, Start takes the PlayerController from GameManager.player and draws the bar
 * once, and updateTopNav must be called again whenever those values change. It finishes by
 * refreshing the bottom bar on the same object.
 */
using UnityEngine.UI;
using UnityEngine;

public class TopNavUIController : MonoBehaviour
{
    private GameObject topNav;

    public PlayerController pc;

    /// <summary>
    /// Runs before Start, so topNav is ready for the first updateTopNav.
    /// </summary>
    private void Awake()
    {
        topNav = findInner("TopNav","TopNavInner");
    }

    void Start()
    {
        pc = GameManager.player.GetComponent<PlayerController>();
        updateTopNav();
    }


    public GameObject findInner(params string[] progression)
    {
        return findInner(gameObject, progression);
    }
    /// <summary>
    /// Follows each name as a direct child in turn: (tn, EquippedWeapon, DurabilityMarker) reaches
    /// tn/EquippedWeapon/DurabilityMarker. A missing name fails at .gameObject on null.
    /// </summary>
    public GameObject findInner(GameObject go, params string[] progression)
    {
        for(int i = 0; i < progression.Length; i++)
            go = go.transform.Find(progression[i]).gameObject;
        return go;
    }

    public void OnAbilityButtonPressed()
    {
        GameManager.player.GetComponent<PlayerController>().useToolAbility();
    }

    public void updateTopNav(){
        GameObject tn = topNav;
        // A negative floor count shows Win!; otherwise the count is zero-based, so 0 is shown as
        // 1.
        findInner(tn, "Floor").GetComponent<Text>().text = string.Format("{0}", (GameManager.floors >= 0 ? (1+GameManager.floors).ToString() : "Win!"));
        findInner(tn, "Gold").GetComponent<Text>().text = string.Format("{0}", pc.gold);
        // Health is clamped at 0 for display. Max health is green above its base value, red below
        // it and plain when equal; ATK, DEF and ACC follow the same rule for their text colour.
        findInner(tn, "Health").GetComponent<Text>().text = string.Format( pc.maxHealth > pc.baseMaxHP ? "{0}/<color=green>{1}</color>" : (pc.maxHealth == pc.baseMaxHP ? "{0}/{1}" : "{0}/<color=red>{1}</color>"), Mathf.Max(0, pc.health), pc.maxHealth);
        findInner(tn, "ATK").GetComponent<Text>().text = string.Format("{0}", pc.atk);
        findInner(tn, "ATK").GetComponent<Text>().color = pc.atk > pc.baseAtk ? Color.green : (pc.atk == pc.baseAtk ? Color.white : Color.red);
        findInner(tn, "DEF").GetComponent<Text>().text = string.Format("{0}", pc.def);
        findInner(tn, "DEF").GetComponent<Text>().color = pc.def > pc.baseDef ? Color.green : (pc.def == pc.baseDef ? Color.white : Color.red);
        findInner(tn, "ACC").GetComponent<Text>().text = string.Format("{0}", pc.acc);
        findInner(tn, "ACC").GetComponent<Text>().color = pc.acc > pc.baseAcc ? Color.green : (pc.acc == pc.baseAcc ? Color.white : Color.red);
        // The float cast keeps the ratio fractional: 50 of 100 XP gives 0.5025, and an empty bar
        // still keeps a 0.005 sliver.
        LeanTween.scaleX(findInner(tn, "HarvestPower"), 0.005f + 0.995f * ((float)pc.harvestXP / pc.maxHarvestXP), 0.2f);
        Image wepIMG = findInner(tn, "EquippedWeapon", "EquippedWeaponInner", "ItemImage").GetComponent<Image>();
        findInner(tn, "EquippedWeapon", "DurabilityMarker").GetComponent<Text>().text = pc.weapon == null ? string.Empty : string.Concat(pc.weapon.durability, " Durability");
        if(pc.weapon != null)
        {
            // Red rises as durability falls: 4 gives 0.25 and 1 gives full red.
            findInner(tn, "EquippedWeapon", "DurabilityMarker").GetComponent<Text>().color = new Color(1f/pc.weapon.durability, 0, 0, 1);
        }
        // An empty slot shows the pixel sprite tinted black.
        wepIMG.sprite = Resources.Load<Sprite>("Sprites/" + (pc.weapon != null ? pc.weapon.sprite : "pixel"));
        wepIMG.preserveAspect = true;
        wepIMG.color = (pc.weapon != null ? Color.white : Color.black);
        Image armIMG = findInner(tn, "EquippedArmor", "EquippedArmorInner", "ItemImage").GetComponent<Image>();
        findInner(tn, "EquippedArmor", "DurabilityMarker").GetComponent<Text>().text = pc.armor == null ? string.Empty : string.Concat(pc.armor.durability, " Durability");
        if(pc.armor != null)
        {
            findInner(tn, "EquippedArmor", "DurabilityMarker").GetComponent<Text>().color = new Color(1f/pc.armor.durability, 0f, 0f );
        }
        armIMG.sprite = Resources.Load<Sprite>("Sprites/" + (pc.armor != null ? pc.armor.sprite : "pixel"));
        armIMG.preserveAspect = true;
        armIMG.color = (pc.armor != null ? Color.white : Color.black);
        findInner(tn, "HarvestEXP_marker").GetComponent<Text>().text = string.Format("Level {0}, Harvest Power {1}", pc.harvestLevel, pc.harvestPower);

        GetComponent<BottomNavUIController>().updateBottomNavShallow();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
