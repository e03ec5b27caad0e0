/*
 * Drives one recipe card, used both as a compact entry in the recipe list and as the detail panel
 * that shows stock counts and craft buttons. init binds a recipe and fills the result image and
 * ingredient slots, and updateItem refreshes them against the current inventory. The craft methods
 * consume ingredients, add the result to the player's inventory, grant harvest XP and refresh the
 * shared recipe list and bottom navigation on the "Canvas" object. The player controller, recipe
 * and looked-up item are shared state that init must set before updateItem or any craft call.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeCraftUIController : MonoBehaviour
{
    /// <summary>
    /// Recipe shown by this card; RecipeMainUIController reads its ingredients when reordering the
    /// list.
    /// </summary>
    public CraftManager.Recipe r = null;
    /// <summary>
    /// Root whose named children ("Description", "Item", "IngredientList", "CraftButtonContainer")
    /// are looked up on every refresh.
    /// </summary>
    public GameObject detailMenu = null;

    private Item i = null;
    private PlayerController pc = null;
    /// <summary>
    /// True for the detail panel, which shows have/need counts; false for list entries, which show
    /// only the needed amount.
    /// </summary>
    private bool isDetailed = false;

    private void Start()
    {
        // init fetches pc as well, because a list entry gets init right after instantiation,
        // before Unity calls Start.
        pc = GameManager.player.GetComponent<PlayerController>();    
    }

    /// <summary>
    /// true enables both craft buttons and sets their labels; false disables them and blanks the
    /// labels, so a disabled button shows no text.
    /// </summary>
    public void setCraftButtons(bool state)
    {
        if (state)
        {
            detailMenu.transform.Find("CraftButtonContainer").Find("CraftButton").GetComponent<Button>().interactable = true;
            detailMenu.transform.Find("CraftButtonContainer").Find("CraftButton").GetComponentInChildren<Text>().text = "Craft";
            detailMenu.transform.Find("CraftButtonContainer").Find("CraftAll").GetComponent<Button>().interactable = true;
            detailMenu.transform.Find("CraftButtonContainer").Find("CraftAll").GetComponentInChildren<Text>().text = "Craft All";
        }
        else
        {
            detailMenu.transform.Find("CraftButtonContainer").Find("CraftButton").GetComponent<Button>().interactable = false;
            detailMenu.transform.Find("CraftButtonContainer").Find("CraftButton").GetComponentInChildren<Text>().text = string.Empty;
            detailMenu.transform.Find("CraftButtonContainer").Find("CraftAll").GetComponent<Button>().interactable = false;
            detailMenu.transform.Find("CraftButtonContainer").Find("CraftAll").GetComponentInChildren<Text>().text = string.Empty;
        }
    }

    public void init(CraftManager.Recipe r, bool isDetailed)
    {
        this.isDetailed = isDetailed;

        pc = GameManager.player.GetComponent<PlayerController>();

        this.r = r;
        // The result item is found by the recipe's name, and its ToString fills the description.
        i = CraftManager.getItemByName(r.name);
        detailMenu.transform.Find("Description").GetComponent<Text>().text = i.ToString();
        detailMenu.transform.Find("Item").Find("ItemImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + i.sprite);
        // Uncraftable results are drawn dim and translucent, at 0.3 grey with 0.75 alpha.
        detailMenu.transform.Find("Item").Find("ItemImage").GetComponent<Image>().color = (isCraftable() ? Color.white : new Color(0.3f, 0.3f, 0.3f, 0.75f));

        // Ingredient j goes into child j of IngredientList, so the list needs at least as many
        // children as the recipe has ingredients or GetChild throws.
        for(int j = 0; j < r.toArray().Length; ++j)
        {
            Item item = r.toArray()[j];
            Transform iTrans = detailMenu.transform.Find("IngredientList").GetChild(j);

            iTrans.Find("Count").GetComponent<Text>().text = item.amount.ToString();
            iTrans.Find("ItemImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + item.sprite);
            // An ingredient image turns grey when pc.hasInInventory reports it missing.
            iTrans.Find("ItemImage").GetComponent<Image>().color = (pc.hasInInventory(item) ? Color.white : Color.grey);
        }
        if(!isCraftable() && !pc.hasArrInInventory(r.ingredients))
        {
            setCraftButtons(false);
        }
    }

    public void updateItem()
    {
        detailMenu.transform.Find("Description").GetComponent<Text>().text = i.ToString();
        detailMenu.transform.Find("Item").Find("ItemImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + i.sprite);
        detailMenu.transform.Find("Item").Find("ItemImage").GetComponent<Image>().color = (isCraftable() ? Color.white : new Color(0.3f, 0.3f, 0.3f, 0.75f));

        // Walks every slot instead of every ingredient, so slots left over from a longer recipe
        // are blanked with the black "pixel" sprite.
        for (int j = 0; j < detailMenu.transform.Find("IngredientList").childCount; ++j)
        {
            Transform iTrans = detailMenu.transform.Find("IngredientList").GetChild(j);
            if(j < r.toArray().Length)
            {
                Item item = r.toArray()[j];
                if (isDetailed)
                {
                    // Shows stock over need: with 2 in stock and 5 needed it reads "2/5" in red,
                    // and 5 or more turns it green.
                    iTrans.Find("Count").GetComponent<Text>().text = pc.numberInStock(item) + "/" + item.amount;
                    iTrans.Find("Count").GetComponent<Text>().color = pc.numberInStock(item) < item.amount ? Color.red : Color.green;
                }
                else
                {
                    iTrans.Find("Count").GetComponent<Text>().text = item.amount.ToString();
                }

                iTrans.Find("ItemImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + item.sprite);
                iTrans.Find("ItemImage").GetComponent<Image>().color = (pc.hasInInventory(item) ? Color.white : Color.grey);
            }
            else
            {
                iTrans.Find("ItemImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/pixel");
                iTrans.Find("ItemImage").GetComponent<Image>().color = Color.black;
                iTrans.Find("Count").GetComponent<Text>().text = string.Empty;
            }
        }
        // The buttons follow craftability on every refresh, so they are enabled again once the
        // ingredients are held.
        if (!isCraftable())
        {
            setCraftButtons(false);
        }
        else
        {
            setCraftButtons(true);
        }
    }

    /// <summary>
    /// Crafts one item per call and recurses until ingredients run out or the inventory is full;
    /// each pass removes ingredients, so the check eventually fails. The lists and bottom nav are
    /// refreshed when the recipe stops being craftable or the inventory fills.
    /// </summary>
    public void craftAllRecurse()
    {
        if (isCraftable())
        {
            setCraftButtons(true);
            // The crafted item comes from the recipe's toArray list, while craftability is checked
            // against r.ingredients.
            Item crafted = CraftManager.craftItem(r.toArray());
            if (crafted != null)
            {
                // Capacity is counted in inventory entries; when the inventory is full, no
                // ingredients are removed and the status reports it.
                if (pc.inventory.Count < pc.maxInventory)
                {
                    MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
                    GameManager.tapParticles();
                    pc.removeArrFromInventory(r.toArray());
                    // addToInventory returns the held stack, whose amount is the total reported in
                    // the status message.
                    Item held = pc.addToInventory(crafted);
                    pc.harvestXP += 1;
                    pc.checkHarvestLevelUp();
                    pc.setStats();
                    GameObject.Find("Canvas").GetComponent<RecipeMainUIController>().showStatus(string.Format("Successfully crafted {0}! You now have a total of {1} {0}", crafted.itemName, held.amount), Color.white);
                    // Each successful craft adds one level of recursion, so the call depth equals
                    // the number of items crafted in this run.
                    craftAllRecurse();
                }
                else
                {
                    GameObject.Find("Canvas").GetComponent<RecipeMainUIController>().showStatus("Inventory is full...", Color.red);
                    GameObject.Find("Canvas").GetComponent<RecipeMainUIController>().updateAllRecipes();
                    GameObject.Find("Canvas").GetComponent<BottomNavUIController>().updateBottomNav();
                }
            }
        }
        else
        {
            GameObject.Find("Canvas").GetComponent<RecipeMainUIController>().updateAllRecipes();
            GameObject.Find("Canvas").GetComponent<BottomNavUIController>().updateBottomNav();
            setCraftButtons(false);
        }
    }

    /// <summary>
    /// Asks for confirmation first, and craftAllRecurse runs only if the player accepts; nothing
    /// happens when the recipe is uncraftable.
    /// </summary>
    public void craftAll()
    {
        if (isCraftable())
        {
            MiscMenuUIController.initConfirmation("Are you sure you'd like to craft as many " + r.name + " as possible?", "Yes!", () => {
                craftAllRecurse();
            });
        }
    }

    /// <summary>
    /// Crafts a single item with the same inventory steps as one pass of craftAllRecurse, then
    /// refreshes the recipe list and bottom navigation at once.
    /// </summary>
    public void craftItem()
    {
        if (isCraftable())
        {
            setCraftButtons(true);
            Item crafted = CraftManager.craftItem(r.toArray());
            if (crafted != null)
            {
                if (pc.inventory.Count < pc.maxInventory)
                {
                    MusicSingleton.playSoundOnce("UI_Quirky8_harvestOrUse");
                    GameManager.tapParticles();
                    pc.removeArrFromInventory(r.toArray());
                    Item held = pc.addToInventory(crafted);
                    pc.harvestXP += 1;
                    pc.checkHarvestLevelUp();
                    pc.setStats();
                    GameObject.Find("Canvas").GetComponent<RecipeMainUIController>().showStatus(string.Format("Successfully crafted {0}! You now have a total of {1} {0}", crafted.itemName, held.amount), Color.white);
                    GameObject.Find("Canvas").GetComponent<RecipeMainUIController>().updateAllRecipes();
                    GameObject.Find("Canvas").GetComponent<BottomNavUIController>().updateBottomNav();
                }
                else
                {
                    GameObject.Find("Canvas").GetComponent<RecipeMainUIController>().showStatus("Inventory is full...", Color.red);
                }
            }
        }
        else
        {
            setCraftButtons(false);
        }
    }

    /// <summary>
    /// Craftable means the player holds every ingredient of r.ingredients; it needs pc and r, so it
    /// only works after init.
    /// </summary>
    public bool isCraftable()
    {
        return pc.hasArrInInventory(r.ingredients);
    }

    private void Update()
    {

    }
}
