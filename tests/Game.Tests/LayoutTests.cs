/*
 * Collects every prefab name the game can load by path and checks that each one loads and that its
 * buttons' persistent calls resolve. The names come from each file under the assets'
 * Resources/Prefabs folder, every monster and harvestable in the level generator's tables, each
 * harvestable's yields, and each area's floor and exit pieces. The same handler walk then runs
 * over the root objects of four scenes and of a started floor, and the test ends with noErrors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LayoutTests : GameTest
{
    /// <summary>
    /// The asset root comes from GAME_ASSETS; when it is unset this returns null and the
    /// Path.Combine that uses it throws.
    /// </summary>
    static string assets()
    {
        return Environment.GetEnvironmentVariable("GAME_ASSETS");
    }

    // Every button's persistent calls name a public method of their target.
    static void handlersExist(Transform t, string path)
    {
        Button b = t.GetComponent<Button>();
        // With no Button, b is null and the loop is skipped, but the children below are still
        // walked.
        for (int i = 0; b != null && i < b.onClick.GetPersistentEventCount(); i++)
        {
            UnityEngine.Object target = b.onClick.GetPersistentTarget(i);
            string method = b.onClick.GetPersistentMethodName(i);
            // A null target fails before GetMethod is reached, and only public instance methods
            // count as a match.
            Assert.True(target != null && target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance) != null, path + " calls a missing " + method);
        }
        foreach (Transform child in t)
        {
            // The path grows as parent/child names, so a failure names the exact object.
            handlersExist(child, path + "/" + child.name);
        }
    }

    [Fact]
    public void EveryPrefabAndSceneTheCodeNamesLoadsWithItsHandlers()
    {
        string prefabs = Path.Combine(assets(), "Resources", "Prefabs");
        List<string> names = Directory.GetFiles(prefabs, "*.prefab", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(prefabs, f).Replace('\\', '/').Replace(".prefab", "")).ToList();
        names.AddRange(LevelGenerator.monsters.SelectMany(row => row));
        foreach (KeyValuePair<string, float> h in LevelGenerator.harvestables.SelectMany(row => row))
        {
            names.Add(h.Key);
            // Loading each harvestable here needs it to exist with a Harvestable component, or
            // this throws before the clearer missing-prefab assertion.
            foreach (GameObject yield in Resources.Load<GameObject>("Prefabs/" + h.Key).GetComponent<Harvestable>().collectiblePrefabs)
            {
                names.Add(yield.name);
            }
        }
        foreach (string area in LevelGenerator.levels.Append("InnBetween"))
        {
            // Each area and InnBetween need pieces named area+1, area+2 and area+Exit, such as
            // InnBetween1, InnBetween2 and InnBetweenExit.
            names.AddRange(new[] { area + "1", area + "2", area + "Exit" });
        }
        // Distinct makes a name shared by several sources load once.
        foreach (string name in names.Distinct())
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/" + name);
            Assert.True(prefab != null, "missing prefab " + name);
            handlersExist(prefab.transform, name);
        }
        Assert.NotNull(Resources.Load<TextAsset>("Text/master_craft"));

        foreach (string scene in new[] { "TitleScene", "TutorialScene", "CreditsScene", "GameWinScene" })
        {
            Host.LoadScene(scene);
            Host.Frame();
            Host.Roots().ForEach(r => handlersExist(r.transform, r.name));
        }
        startFloor();
        Host.Roots().ForEach(r => handlersExist(r.transform, r.name));
        noErrors();
    }
}
