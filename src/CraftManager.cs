/*
 * Loads a comma-separated crafting table from the Resources asset Text/master_craft into the
 * static masterRecipeList when the component wakes. The class then offers static lookups over that
 * list, either by output name or by an exact match of ingredient names and amounts. getItemByName
 * and craftItem turn the recipe they find into a Weapon, Armor, consumable or plain Item, chosen
 * by its class column. Every static method reads the shared list, so none of them finds a recipe
 * until Awake has run.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class CraftManager : MonoBehaviour
{
    public class Recipe
    {
        public Dictionary<string, int> ingredients;
        public string name;
        public string classType;
        public string description;
        public int cost;
        public int attack;
        public int defense;
        public int accuracy;
        public int durability;
        public int attackTimes;

        public Recipe(string name, string classType, int attack, int defense, int accuracy, int durability,
            int attackTimes, KeyValuePair<string, int>[] ingredients, string description = "", int cost = 0)
        {
            this.name = name;
            this.classType = classType;
            this.description = description;
            this.cost = cost;
            this.attack = attack;
            this.defense = defense;
            this.accuracy = accuracy;
            this.durability = durability;
            this.attackTimes = attackTimes;

            this.ingredients = new Dictionary<string, int>();
            foreach (KeyValuePair<string, int> p in ingredients) {
                this.ingredients.Add(p.Key, p.Value);
            }
        }

        /// <summary>
        /// True only when the given stacks and the ingredient map agree exactly, in any order. With
        /// ingredients Wood 2 and Stone 1, the items Wood×2 and Stone×1 match. Wood×3 and Stone×1
        /// fail inside the loop, and Wood×2 alone passes the loop but fails the count check.
        /// </summary>
        public bool exactRecipe(Item[] items)
        {
            foreach (Item i in items) {
                //if it doesn't include item or amount is not same, dismiss.
                if (!ingredients.ContainsKey(i.itemName) || (ingredients[i.itemName] != i.amount)) {
                    return false;
                }
            }
            // The loop only proves that every given item is wanted; comparing the counts catches
            // recipes that need ingredients the items lack.
            return items.Length == ingredients.Keys.Count;
        }

        public Item[] toArray()
        {
            List<Item> itemList = new List<Item>();
            foreach (string key in ingredients.Keys) {
                itemList.Add(new Item(key, ingredients[key]));
            }
            return itemList.ToArray();
        }
    }

    public static List<Recipe> masterRecipeList = new List<Recipe>();

    private void Awake()
    {
        // Starts a new list each time the component wakes, so loading the scene again replaces the
        // table instead of appending duplicate rows.
        masterRecipeList = new List<Recipe>();

        var textAsset = Resources.Load<TextAsset>("Text/master_craft");

        // Splits on the newline character; row 0 is the header, and the loop starts at 1 to skip
        // it.
        string[] lines = textAsset.text.Split("\n"[0]);
        for (int i = 1; i < lines.Length; i++) {
            string[] d = lines[i].Split(','); // split the items by delimeter
            // Strips tabs and carriage returns left on the last field so that its number parses.
            d[d.Length - 1] = Regex.Replace(d[d.Length - 1].Trim(), @"\t|\n|\r", "");

            List<KeyValuePair<string, int>> ingredients = new List<KeyValuePair<string, int>>();

            // Columns from 9 onward come in name, amount pairs: a row ending in Iron,2,Wood,1
            // yields Iron 2 and Wood 1.
            for (int k = 9; k < d.Length; k += 2) { // ingredient
                ingredients.Add(new KeyValuePair<string, int>(d[k].Trim(), int.Parse(d[k + 1].Trim())));
            }

            //Name,Class,Description,Cost,Attack,Defense,Accuracy,Durability,AttackTimes,ingredients
            masterRecipeList.Add(new Recipe(d[0].Trim(), d[1].Trim(),  int.Parse(d[4].Trim()),
                    int.Parse(d[5].Trim()), int.Parse(d[6].Trim()), int.Parse(d[7].Trim()), int.Parse(d[8].Trim()), 
                    ingredients.ToArray(), d[2].Trim(), int.Parse(d[3].Trim()))
            );
        }
    }

    public static Recipe getRecipeByName(string name)
    {
        foreach (Recipe r in masterRecipeList) {
            if (r.name == name) {
                return r;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first recipe, in file order, whose ingredients exactly match the items, or null.
    /// When two rows list the same ingredients, the earlier one wins.
    /// </summary>
    public static Recipe matchedRecipe(Item[] items)
    {
        foreach (Recipe r in masterRecipeList) {
            if (r.exactRecipe(items)) {
                return r;
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike craftItem, this never returns null: an unknown name still yields a plain Item with
    /// that name.
    /// </summary>
    public static Item getItemByName(string name)
    {
        Recipe r = getRecipeByName(name);
        Item i = new Item(name);

        if (r != null) {
            // Weapons and armor get amount 1 and every stat from the row. The six consumable
            // categories pass only name and cost to Consumable.generateConsumable, and any other
            // class becomes a plain Item.
            switch (r.classType) {
                case "Weapon":
                    i = new Weapon(r.name, 1, r.description, r.cost, r.attack, r.defense, r.accuracy, r.durability, r.attackTimes);
                    break;
                case "Armor":
                    i = new Armor(r.name, 1, r.description, r.cost, r.attack, r.defense, r.accuracy, r.durability, r.attackTimes);
                    break;
                case "Consumable":
                case "Battle Item":
                case "Food":
                case "Enhancer":
                case "Heal":
                case "Capture":
                    i = Consumable.generateConsumable(r.name, r.cost);
                    break;
                default:
                    i = new Item(r.name);
                    break;
            }
            return i;
        } else {
            return i;
        }
    }

    /// <summary>
    /// Turns a set of ingredient stacks into the crafted item with the same class mapping as
    /// getItemByName, but returns null when no recipe matches.
    /// </summary>
    public static Item craftItem(Item[] items)
    {
        Recipe r = matchedRecipe(items);
        Item i = null;

        if (r != null) {
            switch (r.classType) {
                case "Weapon":
                    i = new Weapon(r.name, 1, r.description, r.cost, r.attack, r.defense, r.accuracy, r.durability,
                        r.attackTimes);
                    break;
                case "Armor":
                    i = new Armor(r.name, 1, r.description, r.cost, r.attack, r.defense, r.accuracy, r.durability,
                        r.attackTimes);
                    break;
                case "Consumable":
                case "Battle Item":
                case "Food":
                case "Enhancer":
                case "Heal":
                case "Capture":
                    i = Consumable.generateConsumable(r.name, r.cost);
                    break;
                default:
                    i = new Item(r.name);
                    break;
            }
            return i;
        } else {
            return i;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
