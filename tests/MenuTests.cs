// Jobs 1, 2, 7 and 15: the first start, the main menu, How To Play and the developer keys.
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts a Play session at the main menu, where Play(name: null) starts with no saved
/// name. It presses keys and checks the screen lines, whose colour tag marks the selected entry
/// FFFFFF and the others 969696, along with the save files read back through SaveLoad.
/// </summary>
public class MenuTests
{
    [Fact]
    public void FirstStartMakesTheSaveAndAsksForAName()
    {
        using var p = new Play(name: null);
        foreach (string f in new[] { "savedSettings", "saveTankList", "savedPlayerStats", "savedInventory", "savedIDs", "savedController" })
            Assert.True(File.Exists(Path.Combine(p.Folder, "save", f + ".de")), f);
        Assert.Equal(new[] { "h0", "e0", "g0", "a0" }, SaveLoad.LoadInventory().Select(i => i.id));
        Assert.Equal(4, SaveLoad.LoadTankList().Count);

        // Return on the empty field is not accepted: the menu stays hidden until a name is typed.
        p.Do("Return");
        Assert.False(p.Shows("New Game"));
        p.Do("type Bob", "Return");
        Assert.Equal("Bob", SaveLoad.LoadPlayerStats().name);
        Assert.True(p.Shows("New Game"));

        p.Do("N");
        Assert.False(p.Shows("New Game"));
        // N reopens the name field with the current name and a trailing cursor.
        Assert.Contains("[field] Bob_", p.Screen);
        p.Do("type Ann", "Return");
        Assert.Equal("Ann", SaveLoad.LoadPlayerStats().name);
    }

    [Fact]
    public void MenuSelectionWrapsAndTanksSwitch()
    {
        using var p = new Play();
        Assert.Contains("[FFFFFF] New Game", p.Screen);
        // UpArrow from the first entry wraps round to the last one, Exit.
        p.Do("UpArrow");
        Assert.Contains("[FFFFFF] Exit", p.Screen);
        Assert.Contains("[969696] New Game", p.Screen);
        p.Do("DownArrow");
        Assert.Contains("[FFFFFF] New Game", p.Screen);

        // LeftArrow from tank 1 wraps to tank 4, and two RightArrows then pass 1/4 to reach 2/4.
        p.Do("LeftArrow");
        Assert.True(p.Shows("4/4"));
        p.Do("RightArrow", "RightArrow");
        Assert.True(p.Shows("2/4"));

        p.Do("Space");
        Assert.True(p.Shows("Local") && p.Shows("Online") && p.Shows("Back") && !p.Shows("Garage"));
        p.Do("Escape");
        Assert.True(p.Shows("Garage") && !p.Shows("Local"));

        p.Do("UpArrow", "Space");
        Assert.True(p.Game.Quit);
    }

    [Fact]
    public void HowToPlayOpensTheTutorialAndEscapeClosesIt()
    {
        using var p = new Play();
        p.Do("UpArrow", "UpArrow", "Space");
        Assert.True(p.Shows("How To Play") && !p.Shows("New Game"));
        p.Do("Escape");
        Assert.Contains("[FFFFFF] New Game", p.Screen);
        // After the tutorial closes, How To Play is left on screen only as the menu entry.
        Assert.Single(p.Screen.Split('\n'), l => l.EndsWith("How To Play"));
    }

    [Fact]
    public void DeveloperKeysNeedDevModeAndResetTheSave()
    {
        using var p = new Play();
        // Tab+G does nothing until Tab+1 turns developer mode on. After that, G gives 10000 gold
        // and L gives level 50.
        p.Do("Tab+G");
        Assert.Equal(0, SaveLoad.LoadPlayerStats().gold);
        p.Do("Tab+1", "Tab+G", "Tab+L");
        Assert.Equal((10000, 50), (SaveLoad.LoadPlayerStats().gold, SaveLoad.LoadPlayerStats().lvl));

        p.Do("Tab+R");
        Assert.Equal((0, 1, ""), (SaveLoad.LoadPlayerStats().gold, SaveLoad.LoadPlayerStats().lvl, SaveLoad.LoadPlayerStats().name));
        Assert.Empty(SaveLoad.LoadInventory());
        Assert.Contains("[field]", p.Screen);
    }
}
