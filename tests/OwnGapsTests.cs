// The small own gaps: PlayerStats against the save files, and LoadLevel's layouts.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test sets player stats and inventory through PlayerStats and reads them back from the save.
/// The other checks LoadLevel's fixed and random layouts against the lines of Levels.txt.
/// </summary>
public class OwnGapsTests
{
    [Fact]
    public void PlayerStatsStoreAddAndCheckTheSave()
    {
        using var p = new Play();
        PlayerStats.addStats(1, "gold", 120);
        PlayerStats.addStats(1, "exp", 7);
        PlayerStats.addStats(1, "lvl", 3);
        // After this second gold call the save holds 80, not 200, so addStats stores the value it
        // is given.
        PlayerStats.addStats(1, "gold", 80);
        PlayerStatsClass stats = SaveLoad.LoadPlayerStats();
        Assert.Equal((80, 7, 3, "Tester"), (stats.gold, stats.exp, stats.lvl, stats.name));

        Assert.False(PlayerStats.checkInventory("h1"));
        PlayerStats.addToInventory(new ShopClass() { id = "h1", type = "Hull", model = "B" });
        Assert.True(PlayerStats.checkInventory("h1") && PlayerStats.checkInventory("a0"));
        Assert.Equal(new[] { "h0", "e0", "g0", "a0", "h1" }, SaveLoad.LoadInventory().Select(i => i.id));
    }

    [Fact]
    public void LoadLevelGivesAFullLayoutForAFixedAndARandomPick()
    {
        LoadLevel loader = new GameObject().AddComponent<LoadLevel>();
        string[] lines = File.ReadAllLines(Path.Combine(Resources.root, "Levels.txt"));
        Assert.Equal(lines[1], string.Join(",", loader.loadLevel(1, false)));
        // Each of five random picks gives 266 cells that match one whole line of the file.
        for (int i = 0; i < 5; i++)
        {
            var random = loader.loadLevel(0, true);
            Assert.Equal(266, random.Count);
            Assert.Contains(string.Join(",", random), lines);
        }
    }
}
