// The host's part: runs the player loop from the first scene and turns typed commands into the
// user's taps, swipes, keys and clicks, printing what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // When given, the first argument names a script file read line by line; otherwise commands
        // come from standard input.
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Host.LoadScene("TitleScene");
        Host.Run(1f);
        string line;
        // Stops at the end of input, or as soon as the game has called quit, leaving any remaining
        // lines unread.
        while ((line = input.ReadLine()) != null && !Application.quitCalled)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without echo.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // Splits only at the first space, so the argument may hold spaces: "click
            // Canvas/Menu/New Game" gives the word click and the rest Canvas/Menu/New Game.
            string[] words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    if (!Host.Click(rest))
                    {
                        Console.WriteLine("cannot click " + rest);
                    }
                    Host.Run(0.5f);
                    break;
                case "swipe":
                    swipe(rest);
                    break;
                case "tap":
                    string[] xy = rest.Split(' ');
                    // Needs two integer cells; a missing or non-numeric value makes the index or
                    // int.Parse throw.
                    tap(int.Parse(xy[0]), int.Parse(xy[1]));
                    break;
                case "key":
                    // Parsed ignoring case, so "key escape" matches KeyCode.Escape; an unknown
                    // name throws.
                    Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    Host.Run(0.5f);
                    break;
                case "wait":
                    // Uses the invariant culture, so "0.5" means half a second whatever the
                    // machine's locale.
                    Host.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(show());
                    break;
                default:
                    Console.WriteLine("commands: click <path>, swipe <up|down|left|right>, tap <x> <y>, key <KeyCode>, wait <seconds>, show");
                    break;
            }
        }
        if (Application.quitCalled)
        {
            Console.WriteLine("the game quit");
        }
        return 0;
    }

    static void swipe(string direction)
    {
        // Starts at the screen centre and moves 60 then 120 pixels, one frame apart, so the drag
        // spans frames. On an 800 by 600 screen, up goes (400, 300), (400, 360), (400, 420).
        Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // Any word other than up, down or left swipes right.
        Vector2 delta = direction == "up" ? Vector2.up : direction == "down" ? Vector2.down : direction == "left" ? Vector2.left : Vector2.right;
        Host.PointerDown(from);
        Host.Frame();
        Host.PointerMove(from + delta * 60f);
        Host.Frame();
        Host.PointerUp(from + delta * 120f);
        Host.Run(1f);
    }

    static void tap(int x, int y)
    {
        // Scales the grid cell by GameManager.size into world space, then projects it to screen
        // pixels through the main camera. With a size of 2, "tap 3 1" presses at the screen point
        // of world (6, 2, 0).
        Vector2 point = Camera.main.WorldToScreenPoint(new Vector3(x * GameManager.size, y * GameManager.size, 0));
        Host.PointerDown(point);
        Host.Frame();
        Host.PointerUp(point);
        Host.Run(1f);
    }

    // The board (when a floor is loaded), then every text and button of the active UI.
    static string show()
    {
        StringBuilder s = new StringBuilder();
        if (GameManager.terrainMap != null && GameManager.player)
        {
            // Rows run from the top y down so the printout matches the screen, and each row starts
            // with its number.
            for (int y = GameManager.height - 1; y >= 0; y--)
            {
                s.Append(y + " ");
                for (int x = 0; x < GameManager.width; x++)
                {
                    // Every cell is padded or cut to exactly 12 characters: "@Player" gains five
                    // trailing spaces.
                    s.Append("|" + cell(x, y).PadRight(12).Substring(0, 12));
                }
                s.AppendLine("|");
            }
        }
        foreach (GameObject root in Host.Roots())
        {
            listUI(root.transform, root.name, s);
        }
        return s.ToString();
    }

    static string cell(int x, int y)
    {
        // An entity hides an interactible in the same cell, and the player's name is prefixed with
        // @.
        GameObject o = GameManager.entityMap[x, y] ? GameManager.entityMap[x, y] : GameManager.interactibleMap[x, y];
        if (o)
        {
            return (o == GameManager.player ? "@" : "") + o.name;
        }
        GameObject t = GameManager.terrainMap[x, y];
        // Bare terrain shows # when blocking and . otherwise, before its name; a cell with nothing
        // prints as empty.
        return t ? (t.GetComponent<TerrainScript>().blocking ? "#" : ".") + t.name : "";
    }

    static void listUI(Transform t, string path, StringBuilder s)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text && !string.IsNullOrEmpty(text.text))
        {
            // Rich-text tags are drawn, not shown.
            s.AppendLine(path + ": " + Regex.Replace(text.text, "</?color[^>]*>", "").Replace("\n", " / "));
        }
        Button button = t.GetComponent<Button>();
        if (button && Host.Clickable(button))
        {
            s.AppendLine("[" + path + "]");
        }
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (Transform child in t)
        {
            // A repeated name (the save slots) gets its index among the active ones: "SaveFile[1]".
            int n = child.gameObject.activeSelf ? seen.GetValueOrDefault(child.name) : 0;
            seen[child.name] = n + (child.gameObject.activeSelf ? 1 : 0);
            listUI(child, path + "/" + child.name + (n > 0 ? "[" + n + "]" : ""), s);
        }
    }
}
