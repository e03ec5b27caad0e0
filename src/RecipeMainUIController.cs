/*
 * Builds and maintains the scrolling recipe list and its shared status line. The init methods
 * clear the content pane and create one card per recipe from the master list. Each card's buttons
 * are wired to open the detail panel, and cards whose ingredients the player lacks are pushed to
 * the bottom. updateAllRecipes is the refresh path the craft cards call after crafting: it updates
 * every card and the open detail panel, then schedules a delayed reorder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecipeMainUIController : MonoBehaviour
{
    public GameObject recipeMenu = null;
    public GameObject contentPane = null;
    public GameObject recipeDetailMenu = null;
    public bool isIniting = false;
    /// <summary>
    /// Cards in creation order; reorderCraftItems and updateAllRecipes walk this list, and both
    /// init methods replace it.
    /// </summary>
    public List<GameObject> craftItemList = null;
    public List<CraftManager.Recipe> allRecipes = null;

    /// <summary>
    /// Handles to pending timers, so a new status or refresh can cancel the earlier one.
    /// </summary>
    private Coroutine currentCoroutine = null;
    private Coroutine reorderCoroutine = null;

    private void Start()
    {

    }

    public void closeDetailedMenu()
    {
        recipeDetailMenu.SetActive(false);
    }

    public void initRecipeByType(string type)
    {
        craftItemList = new List<GameObject>();
        foreach (Transform item in contentPane.transform)
        {
            GameObject.Destroy(item.gameObject);
        }

        allRecipes = CraftManager.masterRecipeList;
        foreach (CraftManager.Recipe r in allRecipes)
        {
            // The match ignores case, so a type of "tools" picks recipes whose classType is
            // "Tools".
            if (r.classType.ToLower().Equals(type.ToLower()))
            {
                setCraftItem(r);
            }
        }

        reorderCraftItems();
    }

    public void setCraftItem(CraftManager.Recipe r)
    {
        // Recipes that getRecipeByName can't find are skipped and get no card.
        if (CraftManager.getRecipeByName(r.name) != null)
        {
            GameObject craftItem = GameManager.inst("CraftItem");
            craftItem.transform.Find("CraftItemInner").Find("Item").GetComponent<Button>().onClick.RemoveAllListeners();
            // The item image, its inner button and the description all open the detail panel the
            // same way: init with the detailed layout, then updateItem to fill in stock counts.
            craftItem.transform.Find("CraftItemInner").Find("Item").GetComponent<Button>().onClick.AddListener(() =>
            {
                recipeDetailMenu.SetActive(true);
                recipeDetailMenu.GetComponent<RecipeCraftUIController>().init(r, true);
                recipeDetailMenu.GetComponent<RecipeCraftUIController>().updateItem();
            });
            craftItem.transform.Find("CraftItemInner").Find("Item").Find("Button").GetComponent<Button>().onClick.AddListener(() =>
            {
                recipeDetailMenu.SetActive(true);
                recipeDetailMenu.GetComponent<RecipeCraftUIController>().init(r, true);
                recipeDetailMenu.GetComponent<RecipeCraftUIController>().updateItem();
            });
            craftItem.transform.Find("CraftItemInner").Find("Description").GetComponent<Button>().onClick.AddListener(() =>
            {
                recipeDetailMenu.SetActive(true);
                recipeDetailMenu.GetComponent<RecipeCraftUIController>().init(r, true);
                recipeDetailMenu.GetComponent<RecipeCraftUIController>().updateItem();
            });
            craftItemList.Add(craftItem);
            craftItem.transform.SetParent(contentPane.transform);
            craftItem.transform.localScale = Vector3.one;
            // The card itself uses the compact layout, showing only the required amounts.
            craftItem.GetComponent<RecipeCraftUIController>().init(r, false);
        }
    }

    public void initAllRecipes()
    {
        Debug.Log("INIT ALL RECIPES");
        isIniting = true;
        craftItemList = new List<GameObject>();
        foreach(Transform item in contentPane.transform)
        {
            GameObject.Destroy(item.gameObject);
        }

        allRecipes = CraftManager.masterRecipeList;
        foreach(CraftManager.Recipe r in allRecipes)
        {
            setCraftItem(r);
        }

        reorderCraftItems();
    }

    public void showStatus(string s, Color c)
    {
        // Stopping the previous timer keeps an earlier message's clear from wiping a newer one, so
        // each message stays for a full 3 seconds.
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }
        recipeMenu.transform.Find("Status").Find("StatusInner").Find("StatusText").GetComponent<Text>().text = s;
        recipeMenu.transform.Find("Status").Find("StatusInner").Find("StatusText").GetComponent<Text>().color = c;

        currentCoroutine = StartCoroutine(TimerUtil.DelaySeconds(() =>
        {
            clearStatus();
        }, 3f));
    }

    public void clearStatus()
    {
        recipeMenu.transform.Find("Status").Find("StatusInner").Find("StatusText").GetComponent<Text>().text = string.Empty;
        recipeMenu.transform.Find("Status").Find("StatusInner").Find("StatusText").GetComponent<Text>().color = Color.black;
    }

    public void reorderCraftItems()
    {
        var player = GameManager.player.GetComponent<PlayerController>();
        foreach(GameObject go in craftItemList)
        {
            // Each uncraftable card moves to the end in list order, so craftable cards come first
            // and both groups keep their order: with A craftable, B not and C craftable, the order
            // becomes A, C, B.
            if (!player.hasArrInInventory(go.GetComponent<RecipeCraftUIController>().r.ingredients))
            {
                go.transform.SetSiblingIndex(go.transform.parent.childCount-1);
            }
        }
    }

    public void updateAllRecipes()
    {
        foreach (GameObject go in craftItemList)
        {
            go.GetComponent<RecipeCraftUIController>().updateItem();
        }
        // Repeated refreshes restart the 1.75 second timer, so the reorder runs once, after the
        // last refresh in a burst.
        if (reorderCoroutine != null)
        {
            StopCoroutine(reorderCoroutine);
        }
        // The detail panel is a separate object from the list cards, so it is refreshed here when
        // visible.
        if (recipeDetailMenu != null && recipeDetailMenu.activeSelf)
        {
            recipeDetailMenu.GetComponent<RecipeCraftUIController>().updateItem();
        }
        reorderCoroutine = StartCoroutine(TimerUtil.DelaySeconds(()=> 
        {
            reorderCraftItems();
        }, 1.75f));
    }

    private void Update()
    {

    }
}
