/*
 * A merchant NPC that draws its stock once in Start from the names in offering. When the player
 * interacts with it, it hands that stock and a random phrase to the merchant UI. Only NPCs with
 * movingAI set wander.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AISellerPlayerController : AIPlayerController
{
    public string[] offering;
    public string[] phrases;
    public List<Item> todayOffering;
    private int numItems = 4;

    private void Start()
    {
        base.Start();
        // The stock is fixed for the NPC's lifetime, so every visit shows the same items.
        todayOffering = generateItems();
    }

    public override void act(UnityAction postAction)
    {
        if (movingAI && Random.value < 0.33f)
        {
            moveLocal(randomMoveDirectionNPC().toVector2(), postAction);
        }
    }

    public override void checkDeath(Actor attacker)
    {
        if (health <= 0)
        {
            GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
        }
    }

    public override void actedUpon(Actor a)
    {
        if (a is PlayerController)
        {
            GameObject.Find("Canvas").GetComponent<MerchantUIController>().init(todayOffering.ToArray(), getPhrases(), gameObject);
        }
    }

    public List<Item> generateItems()
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < numItems; i++)
        {
            // Both float ranges are truncated by the cast, which favours low indices: with 8 names
            // the cap falls between 4 and 8, so the index runs from 0 up to about 7.
            int index = (int)Random.Range(0f, Random.Range(offering.Length / 2f, offering.Length));
            Item item = CraftManager.getItemByName(offering[index]);
            if (item != null)
            {
                // Items without a preset cost are priced by index: index 2 gives 15 + 30 × 2 = 75.
                item.cost = item.cost != 0 ? item.cost : 15 + 30 * index;
                items.Add(item);
            }
            else
            {
                // A name CraftManager can't resolve repeats this iteration, so the loop keeps
                // drawing until numItems items are found.
                i--;
            }
        }
        return items;
    }

    public string getPhrases()
    {
        return phrases[Random.Range(0, phrases.Length)];
    }
}
