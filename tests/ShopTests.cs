// Job 4: the shop, opened from the main menu (Shop, then Eyes) as a player would.
using System.Linq;
using Xunit;

/// <summary>
/// Drives the shop through Play's key commands from a fresh save and checks both the screen lines
/// and what SaveLoad reads back afterwards. One test buys the second eye model after the Tab+1 and
/// Tab+G commands have left 10000 gold. The other walks the refusals in turn: the model already
/// owned, one it cannot afford, then one above the player's level.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// From the main menu, two downs and Space open the shop, then a down and Space pick Eyes, with
    /// the cursor on the first model.
    /// </summary>
    static void OpenEyes(Play p) => p.Do("DownArrow", "DownArrow", "Space", "DownArrow", "Space");

    [Fact]
    public void BuysWithEnoughGoldAndLevel()
    {
        using var p = new Play();
        p.Do("Tab+1", "Tab+G");
        OpenEyes(p);
        Assert.True(p.Shows("Gold 10000  Level 1"));
        p.Do("DownArrow", "Space");

        Assert.True(p.Shows("Bought"));
        // The price shown on the bought line is 50, so 10000 - 50 leaves 9950.
        Assert.True(p.Shows("Gold 9950  Level 1"));
        Assert.True(p.Shows("50 Gold  Lvl 1  Owned"));
        Assert.Equal(9950, SaveLoad.LoadPlayerStats().gold);
        Assert.Contains(SaveLoad.LoadInventory(), i => i.id == "e1" && i.type == "Eyes" && i.model == "B");
        Assert.Contains("B", TankSetup.eyeList);
    }

    [Fact]
    public void RefusesOwnedTooPoorAndTooLowLevel()
    {
        using var p = new Play();
        OpenEyes(p);
        p.Do("Space");
        Assert.True(p.Shows("Owned"));
        p.Do("DownArrow", "Space");
        Assert.True(p.Shows("Poor"));

        p.Do("Escape");
        PlayerStats.addStats(1, "gold", 1000);
        OpenEyes(p);
        p.Do("DownArrow", "DownArrow", "Space");
        Assert.True(p.Shows("Locked"));

        // No refusal may spend gold or add an item, so only the 1000 added above remains and the
        // inventory keeps its four starting ids.
        Assert.Equal(1000, SaveLoad.LoadPlayerStats().gold);
        Assert.Equal(new[] { "h0", "e0", "g0", "a0" }, SaveLoad.LoadInventory().Select(i => i.id));
    }
}
