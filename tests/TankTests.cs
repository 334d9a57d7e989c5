// The tank (PlayerScript) on a stage built by GameSetup from the lobby: moving, pushing, dying and
// the combo.
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the tank on the seed-14 stage after clearing it, checking moves by tile, pushes, coin
/// pickup, death and the combo. Each test builds only the blocks and bugs it needs with Stage, then
/// advances time through Play's hold, wait and Space commands. Results are read back from the
/// scene, the screen, GameScore, SaveLoad and SteamUserStats.
/// </summary>
public class TankTests
{
    const int Warehouse = 14;

    [Fact]
    public void MovesATileAndStopsAtABlock()
    {
        using var p = Stage.Start(Warehouse);
        Stage.Clear();
        Stage.Block(3, 14);
        GameObject tank = Stage.Tank();
        // On this seed player 1 starts on tile (1,14), world position (8, 0, 112).
        Assert.Equal((1, 14), Stage.Tile(tank));

        p.Do("hold D 0.2");
        Assert.Equal((2, 14), Stage.Tile(tank));
        p.Do("hold D 1");
        // The block on (3,14) stops the tank exactly on tile 2: 2 * 8 = 16 and 14 * 8 = 112.
        Assert.Equal(new Vector3(16, 0, 112), tank.transform.position);
        p.Do("hold S 0.05");
        Assert.Equal((2, 13), Stage.Tile(tank));
    }

    [Fact]
    public void PushSlidesAFreeBlockAndTwoPushesAgainstAWallBreakIt()
    {
        using var p = Stage.Start(Warehouse);
        Stage.Clear();
        GameObject free = Stage.Block(2, 14), wall = Stage.Block(8, 14);
        p.Do("hold D 0.05");
        // The short press leaves the tank on its tile, so the following Space pushes the block on
        // (2,14).
        Assert.Equal((1, 14), Stage.Tile(Stage.Tank()));
        p.Do("Space");
        // It slides to the wall, rebounds once and settles beside the border.
        Assert.True(free.GetComponent<BlockScript>().moving);
        Assert.True(Stage.Tile(free).Item1 > 2);
        p.Do("wait 2");
        Assert.Equal((1, 14), Stage.Tile(free));
        Assert.False(free.GetComponent<BlockScript>().moving);

        // This block is backed by the one on (1,11) and cannot slide, so the first push cracks it,
        // greying it to 170, and the second breaks it, while the block at (8,14) stays.
        GameObject cracked = Stage.Block(1, 12);
        Stage.Block(1, 11);
        p.Do("wait 0.2", "hold S 0.3");
        Assert.Equal((1, 13), Stage.Tile(Stage.Tank()));
        p.Do("Space");
        Assert.True(cracked);
        Assert.Equal(new Color32(170, 170, 170, 255), (Color32)cracked.transform.FindChild("model").GetComponent<MeshRenderer>().material.color);
        p.Do("Space");
        Assert.False(cracked);
        Assert.True(wall);
    }

    [Fact]
    public void ACoinTakenFliesToTheCardAndIsCredited()
    {
        using var p = Stage.Start(Warehouse);
        Stage.Clear();
        // On the tile the tank moves onto next, so the short hold takes it.
        GameObject coin = Stage.Place("Prefabs/Other/CoinPrefab", 2, 14);
        p.Do("hold D 0.1");
        Assert.False(coin);
        p.Do("wait 1");
        Assert.Equal(1, SaveLoad.LoadPlayerStats().gold);
        Assert.True(p.Shows("x 1"));
    }

    [Fact]
    public void ABugThatReachesTheTankKillsItAndALifeIsLost()
    {
        using var p = Stage.Start(Warehouse);
        Stage.BugBesideTheTank();
        // The walls leave the bug one way, onto the tank; lives drop to 2, then after three more
        // seconds the level restarts with a new tank.
        p.Do("wait 4");
        Assert.Null(Stage.Tank());
        Assert.Equal(2, GameScore.lives);
        p.Do("wait 3");
        Assert.True(p.Shows("Level 1") && p.Shows("Lives: 2"));
        Assert.NotNull(Stage.Tank());
    }

    [Fact]
    public void CrushingBugsInARowRaisesTheComboAndReachesSteam()
    {
        using var p = Stage.Start(Warehouse);
        // Level 49 and experience one short of levelUp(49), so the kill experience crosses to
        // level 50 and sets ACH_LVL, cleared first so it must be set again.
        PlayerStats.addStats(1, "lvl", 49);
        PlayerStats.addStats(1, "exp", LevelUpClass.levelUp(49) - 1);
        SteamUserStats.ClearAchievement("ACH_LVL");
        // The kill stat is read first so the check is relative to whatever Steam already holds.
        SteamUserStats.GetStat("kills", out int kills);
        Stage.Clear();
        Stage.Block(1, 13);
        Stage.Block(1, 2);
        // Ten bugs in column x 1 from z 12 down to 3, each walled on the right by a block at x 2,
        // between the block the tank pushes at (1,13) and a stop at (1,2).
        for (int z = 12; z >= 3; z--)
        {
            Stage.Bug(1, z);
            Stage.Block(2, z);
        }
        p.Do("hold S 0.05", "wait 0.5");
        // Turning the tank alone kills nothing.
        Assert.Equal(0, GameScore.p1Kills);

        p.Do("Space");
        // Kills in a row raise the combo, reaching x2 with the second crushed bug right after the
        // push.
        Assert.True(p.Shows("Combo x2"));
        p.Do("wait 2");
        Assert.Equal(10, GameScore.p1Kills);
        Assert.True(p.Shows("Combo x10") && p.Shows("Kills: 10"));

        SteamUserStats.GetStat("kills", out int after);
        Assert.Equal(kills + 10, after);
        foreach (string a in new[] { "ACH_Combo_5", "ACH_Combo_10", "ACH_LVL" })
        {
            SteamUserStats.GetAchievement(a, out bool done);
            Assert.True(done, a);
        }
        Assert.Equal(50, SaveLoad.LoadPlayerStats().lvl);
    }
}
