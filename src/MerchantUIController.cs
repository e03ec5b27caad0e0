/*
 * Runs the merchant panel. init copies a seller's items, fills the slots and sets the title. When
 * GameManager.topLevel differs from currentLevel, it also prices the return to the rest area. A
 * slot tap stores its index in selectedItem. BuyItemPressed then charges gold, adds the item and
 * removes it at that index from both the local copy and the seller's todayOffering, so the two
 * lists must stay in step.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MerchantUIController : MonoBehaviour {
    public GameObject merchantMenu;

    private GameObject currentSeller;
    public List<Item> items;
    /// <summary>
    /// Set only by init when the return button is shown; otherwise it keeps its earlier value, and
    /// returnToInn charges that.
    /// </summary>
    private int innCost;

    string[] cantPayPhrases = new string[] {"That item is above your paygrade, pal.", "Can't pay? Get lost!", "You don't have enough gold, what are you doing", "Kill more monsters to get more gold, bud", "You. Don't. Have. Enough. Gold."};
    string[] justPaidPhrases = new string[] {"Thank you for your purchase! Come again!", "Great choice, here you go!", "Another successful sale, appreciated", "Your patronage is well appreciated, friend!"};

    /// <summary>
    /// Index into items of the last tapped slot. It starts at 0, and after a purchase it is -1,
    /// which blocks buying until a slot is tapped.
    /// </summary>
    int selectedItem;
    /// <summary>
    /// Charges innCost and reloads GameplayScene with GameManager.floors reset to -1 and topLevel
    /// kept at the higher of itself and currentLevel.
    /// </summary>
    public void returnToInn() {
        MusicSingleton.playSoundOnce("UI_Quirky1_PurchaseComplete");
        GameManager.player.GetComponent<PlayerController>().gold -= innCost;
        GameObject.Find("Canvas").GetComponent<UICanvasController>().showLevelComplete();
        GameManager.topLevel = Mathf.Max(GameManager.topLevel, GameManager.currentLevel);
        GameManager.floors = -1;
        SceneManager.LoadScene("GameplayScene");
    }
    void Start() {

    }
    public GameObject findInner(params string[] progression) {
        return findInner(gameObject, progression);
    }
    /// <summary>
    /// Walks down one child per name. Transform.Find returns null for a missing name, so the
    /// following .gameObject throws.
    /// </summary>
    public GameObject findInner(GameObject go, params string[] progression) {

        for(int i = 0; i < progression.Length; i++) {
            go = go.transform.Find(progression[i]).gameObject;
        }
        return go;
    }
    public void init(Item[] items, string phrase, GameObject currentSeller) {
        // On the highest level reached, the return button is hidden and innCost is left unchanged.
        if (GameManager.topLevel == GameManager.currentLevel) {
            findInner(merchantMenu, "MerchantMenuInner", "BackToInnContainer").SetActive(false);
        } else {
            // Example: topLevel 2 and 300 gold give 150 + 150 = 300. Because half of the gold is
            // added, the button turns usable roughly once gold reaches 150 times topLevel.
            innCost = (int)(GameManager.topLevel * 75f + GameManager.player.GetComponent<PlayerController>().gold / 2.0f);
            findInner(merchantMenu, "MerchantMenuInner", "BackToInnContainer", "RectButton", "Image").GetComponentInChildren<Text>(true).text = "Return to Inn Between for " + innCost + " Gold";
            findInner(merchantMenu, "MerchantMenuInner", "BackToInnContainer", "RectButton").GetComponent<Button>().interactable = (GameManager.player.GetComponent<PlayerController>().gold >= innCost);
        }

        this.currentSeller = currentSeller;
        merchantMenu.SetActive(true);
        // A copy, so removing a bought item here leaves the passed array unchanged; the seller's
        // todayOffering is trimmed separately.
        this.items = new List<Item>(items);
        GetComponent<UICanvasController>().playerMovementLockedByMenu();
        findInner(merchantMenu, "MerchantMenuInner", "Title").GetComponent<Text>().text = currentSeller.name + ": " + currentSeller.GetComponent<AISellerPlayerController>().getPhrases();
        setMerchantMenu();
    }
    /// <summary>
    /// Fills each slot under ItemsRow by position. A slot past the end of items, or one holding
    /// null, gets the pixel sprite tinted black and an empty cost.
    /// </summary>
    public void setMerchantMenu() {
        GameObject itemRow = findInner(merchantMenu, "MerchantMenuInner", "ItemsRow");
        for (int i = 0; i < itemRow.transform.childCount; i++) {
            var go = itemRow.transform.GetChild(i).gameObject;
            go.transform.Find("ItemImage").GetComponent<Image>().sprite = i >= items.Count || items[i] == null ? Resources.Load<Sprite>("Sprites/pixel") : Resources.Load<Sprite>("Sprites/" + items[i].sprite);
            go.transform.Find("ItemImage").GetComponent<Image>().color = i >= items.Count || items[i] == null ?  Color.black : Color.white;
            go.transform.Find("Cost").GetComponent<Text>().text = i >= items.Count || items[i] == null ? string.Empty : items[i].cost.ToString();
        }
    }
    public void BuyItemPressed() {
        // Out-of-range selections, including -1, do nothing.
        if (selectedItem >= 0 && selectedItem < items.Count) {
            PlayerController player = GameManager.player.GetComponent<PlayerController>();
            // A purchase needs enough gold, plus either a free inventory slot or the same item
            // already held.
            if (player.gold >= items[selectedItem].cost && (player.inventory.Count < player.maxInventory || player.hasInInventory(items[selectedItem]))) {
                MusicSingleton.playSoundOnce("UI_Quirky1_PurchaseComplete");
                player.gold -= items[selectedItem].cost;
                player.addToInventory(items[selectedItem]);
                items.RemoveAt(selectedItem);
                // Uses the same index as the local list, which is correct only while both lists
                // keep the same order.
                currentSeller.GetComponent<AISellerPlayerController>().todayOffering.RemoveAt(selectedItem);
                GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
                setMerchantMenu();
                // The bought slot now holds the next offer, which must be chosen before it is sold.
                selectedItem = -1;
                findInner(merchantMenu, "MerchantMenuInner", "ItemDescription").GetComponent<Text>().text = string.Empty;
                findInner(merchantMenu, "MerchantMenuInner", "Title").GetComponent<Text>().text = justPaidPhrases[UnityEngine.Random.Range(0, justPaidPhrases.Length)];
            } else {
                MusicSingleton.playSoundOnce("decline");
                findInner(merchantMenu, "MerchantMenuInner", "Title").GetComponent<Text>().text = cantPayPhrases[UnityEngine.Random.Range(0, cantPayPhrases.Length)];
            }
        }
    }
    public void OnItemButtonPressed() {
        GameObject tapped = EventSystem.current.currentSelectedGameObject;
        // The slot's position among its siblings is taken as its item index, matching
        // setMerchantMenu's layout. Tapping an empty slot leaves the selection unchanged.
        int index = tapped.transform.GetSiblingIndex();
        if (index < items.Count) {
            findInner(merchantMenu, "MerchantMenuInner", "ItemDescription").GetComponent<Text>().text = items[index].ToString();
            selectedItem = index;
        }
    }
    public void OnCloseButtonPressed() {
        MusicSingleton.playSoundOnce("decline");
        merchantMenu.SetActive(false);
        // Same call that init makes on opening.
        GetComponent<UICanvasController>().playerMovementLockedByMenu();
    }
    void Update() {

    }
}
