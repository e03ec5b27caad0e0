/*
 * Drives the main in-game menu and its overlays, acting on the player's PlayerController. The
 * player picks an inventory item with a button whose sibling index matches the sorted inventory
 * list. They add it to a craft list shown in a row of slots, then craft, equip, use or destroy.
 * Each action changes the inventory or the craft list first and then calls the update methods,
 * which rewrite slots, counts and button colours. The update methods reach every widget through
 * fixed child-name paths under this object. Other methods show the level title and level-complete
 * banners, and send the player to the title scene after a confirmation.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UICanvasController : MonoBehaviour
{
	public GameObject mainMenu;
	public GameObject settings;
	
	public GameObject fade;

	public GameObject[] tabs; // Inventory, Recipes, Buffs, Relics
	PlayerController pc;

	Item currentItem;
	/// <summary>
	/// Ingredients the player has queued, in slot order. Each entry is a fresh Item carrying only a
	/// name and count, matched to inventory by name. It is reset whenever the menu closes.
	/// </summary>
	List<Item> craftItems;

    // Start is called before the first frame update
    void Start()
    {
		if(fade != null){
			fade.SetActive(true);
			LeanTween.alpha(fade.GetComponent<Image>().rectTransform, 0f, 0.33f);
		}
		craftItems = new List<Item>();
		pc = GameManager.player.GetComponent<PlayerController>();
		changeTab(0);
    }

	public void updateAll(){
		updateInventory();
		GetComponent<BottomNavUIController>().updateBottomNav();
		updateSelectedItem();
		updateCraftItems();
	}

	public void changeTab(int index){
		MusicSingleton.playSoundOnce("button");
		// Only the tab at index is made active. Its content refreshes only while the main menu is
		// open, so the call from Start refreshes nothing when the menu starts hidden.
		for(int i = 0; i < tabs.Length; i++){
			tabs[i].SetActive(i == index ? true : false);
			if(tabs[i].activeSelf && mainMenu.activeSelf){
				switch(i){
					//Inventory
					case 0:
						updateAll();
						break;
					case 1:
						RecipeMainUIController rmuic = GetComponent<RecipeMainUIController>();
						// Refresh the recipe list if it already has entries or is still being
						// built; build it only the first time.
						if((rmuic.craftItemList != null && rmuic.craftItemList.Count > 0) || rmuic.isIniting){
							GetComponent<RecipeMainUIController>().updateAllRecipes();
						}else{
							GetComponent<RecipeMainUIController>().initAllRecipes();
						}
						break;
					case 2:
						GetComponent<BuffUIController>().showBuffs();
						break;
					case 3:
						GetComponent<RelicsUIController>().showRelics();
						break;
					default:
						break;
				}
			}
		}
	}

	public GameObject findInner(params string[] progression){
		return findInner(gameObject, progression);
	}

	/// <summary>
	/// Walks down the hierarchy one child name at a time. If a name is missing, Find returns null
	/// and the .gameObject access throws.
	/// </summary>
	public GameObject findInner(GameObject go, params string[] progression){
		for(int i = 0; i < progression.Length; i++){
			go = go.transform.Find(progression[i]).gameObject;
		}
		return go;
	}

	public void OnCraftRowIngredientPressed(){
		//Play Sound
		GameObject but = EventSystem.current.currentSelectedGameObject;
		// The button's position among its siblings is the craft-list index; slots beyond the
		// list's end do nothing.
		int index = but.transform.GetSiblingIndex();
		if(index < craftItems.Count){
			MusicSingleton.playSoundOnce("button");
			craftItems[index].amount = craftItems[index].amount - 1;
			// Takes one unit off the ingredient and drops the entry at zero, shifting later
			// ingredients one slot left.
			if(craftItems[index].amount <= 0){
				craftItems.Remove(craftItems[index]);
			}
			updateCraftItems();
		}
	}

	public void OnCraftButtonPressed(){
		Item item = CraftManager.craftItem(craftItems.ToArray());
		if(item != null){
			// Crafting goes ahead only if there is a free inventory slot or the result can join a
			// stack already held.
			if(pc.inventory.Count < pc.maxInventory || pc.hasInInventory(item)){
				//Play Sound
				MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
				GameManager.tapParticles();
				pc.removeArrFromInventory(craftItems.ToArray());
				pc.addToInventory(item);
				pc.harvestXP++;
				pc.checkHarvestLevelUp();
				pc.setStats();
				currentItem = item;
				// The craft list is kept if the player still holds enough of each ingredient to
				// craft again; otherwise it is cleared.
				if(!pc.hasArrInInventory(craftItems.ToArray())){
					craftItems = new List<Item>();
				}
				updateAll();
			}
		}
	}

	public void playerMovementLockedByMenu(){
		if(GameManager.player != null){
			// _moving is set true while any of these four menus is open and false when all are
			// closed.
			GameManager.player.GetComponent<PlayerController>()._moving = transform.Find("MainMenu").gameObject.activeSelf || 
			transform.Find("MerchantMenu").gameObject.activeSelf || transform.Find("MiscMenu").gameObject.activeSelf ||
			transform.Find("BlessingCurseMenu").gameObject.activeSelf;
		}
	}

	public void showLevelIntro(int level){
		GameObject title = transform.Find("LevelTitle").gameObject;
		GameObject text = findInner("LevelTitle", "Inner", "Text");

		// A negative level shows the between-floors title; otherwise the level indexes the
		// proper-name table.
		text.GetComponent<Text>().text = (level < 0) ? "Inn Between" : LevelGenerator.levelNameProper[level];
		LeanTween.alpha(title.GetComponent<Image>().rectTransform, 1, 2.5f).setOnComplete(() => {
			LeanTween.alpha(title.GetComponent<Image>().rectTransform, 0, 2.5f);
		});
	}

	public void showLevelComplete(){
		// Only on the top level is the relic shown in white with the extra text; other levels show
		// it as a black silhouette.
		bool final = GameManager.currentLevel == GameManager.topLevel;
		GameObject title = transform.Find("LevelComplete").gameObject;
		GameObject text = findInner("LevelComplete", "Inner", "Text");
		GameObject image = findInner("LevelComplete", "Inner", "Relic");

		text.GetComponent<Text>().text = "Level Complete!" + ((!final) ? string.Empty : " Earned a New Relic!");

		image.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + Relic.mainRelics[GameManager.currentLevel].relicName);
		image.GetComponent<Image>().color = ((!final) ? Color.black : Color.white);

		// Fades in over 0.25 s, holds for 3 s, then fades out over 2.5 s.
		LeanTween.alpha(title.GetComponent<Image>().rectTransform, 1, 0.25f).setOnComplete(delegate() {
			StartCoroutine(TimerUtil.DelaySeconds(() => {
				LeanTween.alpha(title.GetComponent<Image>().rectTransform, 0, 2.5f);
			}, 3f));
		});
	}

	public void showLevelIntro(string levelName){
		GameObject title = transform.Find("LevelTitle").gameObject;
		GameObject text = findInner("LevelTitle", "Inner", "Text");

		text.GetComponent<Text>().text = levelName;
		LeanTween.alpha(title.GetComponent<Image>().rectTransform, 1, 2.5f).setOnComplete(() => {
			LeanTween.alpha(title.GetComponent<Image>().rectTransform, 0, 2.5f);
		});
	}

	public void OnTitleButtonPressed(){
		MiscMenuUIController.initConfirmation("Are you sure you would like to return to the title? The game will auto-save at the start of each floor, you will lose this current floor's progress", "Continue", () => {
			// This uses softReset, while giving up uses reset, so the two exits clear the game
			// state differently.
			GameManager.softReset();
			SceneManager.LoadScene("TitleScene");
			MusicSingleton.playSoundOnce("button");
		});
	}

	public void OnMenuButtonPressed() {
		mainMenu.SetActive(!mainMenu.activeSelf);
		MusicSingleton.playSoundOnce("button");
		if(mainMenu.activeSelf){
			playerMovementLockedByMenu();
			updateAll();
        }else {
			playerMovementLockedByMenu();
			// Closing clears the selection and the craft list, so a reopened menu starts empty.
			currentItem = null;
			craftItems = new List<Item>();
		}
	}

	public void CloseMenu(){
		MusicSingleton.playSoundOnce("button");
		mainMenu.SetActive(false);
		playerMovementLockedByMenu();
		craftItems = new List<Item>();
	}

	public void OnGiveUpButtonPressed(){
		MiscMenuUIController.initConfirmation("Are you sure you would like to give up? Dying or giving up will end your campaign for good. You will not be able to continue at a later point.",
		"I'm aware, Continue", () => {
			MusicSingleton.playSoundOnce("button");
			GetComponent<GoogleAPIController>().destroyAds();
			GameManager.reset();
			SceneManager.LoadScene("TitleScene");
		});
	}

	public void OnSettingsButtonPressed(){
		settings.SetActive(true);
		settings.GetComponent<SettingsUIController>().update();
	}

	public void OnInventoryItemPressed() {
		MusicSingleton.playSoundOnce("button");
		GameObject but = EventSystem.current.currentSelectedGameObject;
		int index = but.transform.GetSiblingIndex();
		Debug.Log("Clicked button named " + but.name + " which is sibling #" + index);
		if(index < pc.inventory.Count){
			currentItem = pc.inventory[index];
			updateSelectedItem();
		}
	}

	public void OnDestroyItemPressed(){
		if(currentItem != null){
			pc.removeFromInventory(new KeyValuePair<string, int>(currentItem.itemName, 1));
			Item recipeItem = craftItems.Find((item)=>{return item.itemName == currentItem.itemName;});
			// If the craft list counts this item, one unit is taken off it too, so the list
			// doesn't ask for more than remains.
			if(recipeItem != null && recipeItem.amount > 0){
				removeFromCraftItems(new Item[]{new Item(currentItem.itemName, 1, 0)});
			}
			// The selection is kept only while that same Item object is still in the inventory.
			if(!pc.inventory.Contains(currentItem)){
				currentItem = null;
			}
			MusicSingleton.playSoundOnce("button");
			updateAll();
		}
	}

	public void OnDestroyAllItemPressed(){
		if(currentItem != null){
			// Removes the whole selected stack, then takes off the item's full craft-list count
			// too.
			pc.removeFromInventory(new KeyValuePair<string, int>(currentItem.itemName, currentItem.amount));
			Item recipeItem = craftItems.Find((item) => {
				return item.itemName == currentItem.itemName;
			});
			if(recipeItem != null && recipeItem.amount > 0){
				removeFromCraftItems(new Item[]{new Item(currentItem.itemName, recipeItem.amount, 0)});
			}
			if(!pc.inventory.Contains(currentItem)){
				currentItem = null;
			}
			MusicSingleton.playSoundOnce("button");
			updateAll();
		}
	}

	public void removeFromCraftItems(Item[] items){
		foreach(Item i in items){
			Item item = craftItems.Find((Item a) => {return a.itemName == i.itemName;});
			// Matches by name: an equal amount drops the entry, otherwise it is reduced; for
			// example 3 queued minus 1 leaves 2.
			if(item.amount == i.amount){
				craftItems.Remove(item);
			}else{
				item.amount -= i.amount;
			}
		}
	}

	public void OnAddToRecipePressed(){
		if(currentItem == null){
			return;
		}
		Item[] foundItems = craftItems.Where(item => item.itemName == currentItem.itemName).ToArray();
		if(foundItems.Length == 0 && currentItem != null){
			craftItems.Add(new Item(currentItem.itemName, 1, 0));
		}else{
			Item recipeItem = craftItems.Find((item) => {return item.itemName == currentItem.itemName;});
			// Adds one unit only while the queued count is below the amount held: holding 3 with 2
			// queued gives 3, and with 3 queued it stays 3.
			recipeItem.amount = recipeItem.amount + Mathf.Min(1, currentItem.amount - recipeItem.amount);
		}
		MusicSingleton.playSoundOnce("button");
		updateCraftItems();
	}

	void updateCraftItems(){
		GameObject craftRow = findInner("MainMenu", "MainMenuInner", "InventoryTab", "CraftRow");
		for(int i = 0; i < craftRow.transform.childCount; i++){
			// Fills slots in list order and blanks any slot past the list's end.
			updateItemUI((i >= craftItems.Count ? null : craftItems[i]), craftRow.transform.GetChild(i).gameObject);
		}
		GameObject craftButtonText = findInner("MainMenu", "MainMenuInner", "InventoryTab", "CraftButton", "Image", "Craft");
		// The craft label turns green only when the queued ingredients match a recipe.
		if(CraftManager.matchedRecipe(craftItems.ToArray()) != null){
			craftButtonText.GetComponent<Text>().color = Color.green;
		}else{
			craftButtonText.GetComponent<Text>().color = Color.white;
		}
	}

	public void OnEquipButtonPressed(){
		// Equipping swaps items: a single copy of the old gear goes back to the inventory and a
		// single copy of the chosen one is equipped. Because currentItem is set to null here, the
		// armor branch below cannot also run on the same press.
		if(currentItem is Weapon){
			Weapon tempWeapon;
			if(pc.weapon != null){
				tempWeapon = new Weapon(pc.weapon);
				tempWeapon.amount = 1;
				pc.addToInventory(tempWeapon);
			}
			//Play Sound
			MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
			GameManager.tapParticles();
			Weapon temp = new Weapon((Weapon)currentItem);
			temp.amount = 1;
			pc.equipWeapon(temp);
			pc.removeFromInventory(currentItem, 1);
			currentItem = null;
			MusicSingleton.playSoundOnce("button");
			GetComponent<TopNavUIController>().updateTopNav();
			updateSelectedItem();
			updateInventory();
		}
		if(currentItem is Armor){
			Armor tempArmor;
			if(pc.armor != null){
				tempArmor = new Armor(pc.armor);
				tempArmor.amount = 1;
				pc.addToInventory(tempArmor);
			}
			//Play Sound
			MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
			GameManager.tapParticles();
			Armor temp = new Armor((Armor)currentItem);
			temp.amount = 1;
			pc.equipArmor(temp);
			pc.removeFromInventory(currentItem, 1);
			currentItem = null;
			MusicSingleton.playSoundOnce("button");
			GetComponent<TopNavUIController>().updateTopNav();
			updateSelectedItem();
			updateInventory();
		}
		GetComponent<BottomNavUIController>().updateBottomNav();
	}

	public void OnUseButtonPressed(){
		if(currentItem is Consumable){
			// The item is only taken from the inventory when useItem reports it was used; the UI
			// refreshes either way.
			bool used = ((Consumable)currentItem).useItem();
			Debug.Log(currentItem.itemName);
			if(used){
				//Play Sound
				MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
				GameManager.tapParticles();
				pc.removeFromInventory(new KeyValuePair<string, int>(currentItem.itemName, 1));
				if(!pc.inventory.Contains(currentItem)){
					currentItem = null;
				}
			}
			GetComponent<BottomNavUIController>().updateBottomNav();
			updateSelectedItem();
			updateInventory();
		}
	}

	void updateSelectedItem(){
		GameObject image = findInner("MainMenu", "MainMenuInner", "InventoryTab", "Selected", "SelectedInner", "SelectedItem", "Image");
		GameObject itemInfo = findInner("MainMenu", "MainMenuInner", "InventoryTab", "Selected", "SelectedInner", "SelectedItemInfo");
		GameObject equip = findInner("MainMenu", "MainMenuInner", "InventoryTab", "Selected", "SelectedInner", "EquipButton", "Image", "Equip");
		GameObject use = findInner("MainMenu", "MainMenuInner", "InventoryTab", "Selected", "SelectedInner", "UseButton", "Image", "Use");

		// Equip is green for weapons and armor, Use for consumables; both are white when nothing
		// is selected.
		equip.GetComponent<Text>().color = ((currentItem is Weapon) || (currentItem is Armor)) ? Color.green : Color.white;
		use.GetComponent<Text>().color = ((currentItem is Consumable)) ? Color.green : Color.white;

		itemInfo.GetComponent<Text>().text = (currentItem != null) ? currentItem.ToString() : string.Empty;
		updateItemUI(currentItem, image);
	}

	void updateItemUI(Item i, GameObject itemUI){
		if(i == null){
			// An empty slot shows a black pixel sprite and no count.
			itemUI.transform.Find("ItemImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/pixel");
			itemUI.transform.Find("ItemImage").GetComponent<Image>().preserveAspect = true;
			itemUI.transform.Find("ItemImage").GetComponent<Image>().color = Color.black;
			itemUI.transform.Find("Count").GetComponent<Text>().text = "";
		}else{
			itemUI.transform.Find("ItemImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + i.sprite);
			itemUI.transform.Find("ItemImage").GetComponent<Image>().preserveAspect = true;
			itemUI.transform.Find("ItemImage").GetComponent<Image>().color = Color.white;
			itemUI.transform.Find("Count").GetComponent<Text>().text = i.amount.ToString();
		}
	}

	public void updateInventory(){
		GameObject inventory = findInner("MainMenu", "MainMenuInner", "InventoryTab", "Inventory");
		// Sorts by runtime class name, descending, and stores the result back on the player. Item
		// presses index this same order, so a button's sibling index matches the item it shows.
		// Subclasses sort by their own name, so a VivaciousSalve sorts as "VivaciousSalve", not
		// "Consumable".
		pc.inventory = pc.inventory.OrderByDescending(item => item.GetType().Name).ToList();
		for(int i = 0; i < inventory.transform.childCount; i++){
			updateItemUI((i < pc.inventory.Count) ? pc.inventory[i] : null, inventory.transform.GetChild(i).gameObject);
		}
	}

    // Update is called once per frame
    void Update()
    {
		
    }
}
