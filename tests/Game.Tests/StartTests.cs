/*
 * Writes a script of typed commands to a file and runs Program.Main on it, capturing what it
 * prints. The script holds a tap, clicks through the title menus with waits between them, a show
 * and a click on a path that does not exist. The printout must show the player, the first area's
 * title and a refusal for the missing button, and the test ends with noErrors.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TypedCommandsPlayFromTheTitleIntoTheFirstFloor()
    {
        string commands = Path.Combine(dataPath, "commands.txt");
        File.WriteAllLines(commands, new[] {
            "tap 3 4", "wait 1.5",
            "click Canvas/Menu0/SaveMenuInner/SaveFile", "wait 1",
            "click Canvas/Menu0/SaveDetailsInner/Image/NextButton", "wait 1.5",
            "click Canvas/Menu1/PlayButton", "wait 1.5",
            "click Canvas/Menu2/NextButton", "wait 1.5",
            "click Canvas/Menu3/StartButton", "wait 3",
            "show", "click Nowhere/Button" });
        string screen = printed(() => Program.Main(new[] { commands }));
        Assert.Contains("|@Player_Blue", screen);
        Assert.Contains("Canvas/LevelTitle/Inner/Text: Grasslands", screen);
        Assert.Contains("cannot click Nowhere/Button", screen);
        noErrors();
    }
}
