// Jobs 8 to 12: a local game from the lobby to game over, through the scenes as the host builds them.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test opens a Play session, either at the main menu or through Stage.Start, and drives it
/// with key names, clicks and waits in seconds. It then checks the screen text, the GameScore
/// fields, the active scene and the saved stats. The stage tests set GameScore fields such as lives
/// and currentLevel directly, so the end of the stage sees those values.
/// </summary>
public class GameTests
{
    const int Warehouse = 14;

    /// <summary>
    /// Counts the lines that end in a tag's closing bracket followed by exactly this text, so
    /// "[969696] Join" counts but "Rejoin" does not.
    /// </summary>
    static int Count(Play p, string text) => p.Screen.Split('\n').Count(l => l.EndsWith("] " + text));

    [Fact]
    public void LocalLobbyJoinsLeavesChangesTanksAndStarts()
    {
        using var p = new Play();
        p.Do("Space", "Space");
        Assert.True(p.Shows("Local") && p.Shows("Tester") && p.Shows("START"));
        Assert.Equal(3, Count(p, "Join"));

        // RightControl toggles player 2: this press seats them and takes one Join slot, and the
        // next press frees it again.
        p.Do("RightControl");
        Assert.True(GameScore.player2Present);
        Assert.Equal(2, Count(p, "Join"));
        // RightArrow steps player 1's tank choice and D steps player 2's, each from 0 to 1.
        p.Do("RightArrow", "D");
        Assert.Equal((1, 1), (GameScore.p1SelectedTank, GameScore.p2SelectedTank));
        p.Do("RightControl");
        Assert.False(GameScore.player2Present);
        Assert.Equal(3, Count(p, "Join"));

        p.Do("Escape");
        Assert.True(p.Shows("New Game"));
        // H seats player 3 while player 2 stays out, so the game that starts has two players
        // numbered 1 and 3.
        p.Do("Space", "Space", "H", "click 1160 18");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameScore.numPlayers);
        Assert.True(p.Shows("Tester") && p.Shows("Player3"));
        Assert.Equal(new[] { 1, 3 }, GameObject.FindGameObjectsWithTag("Player").Select(t => t.GetComponent<PlayerScript>().playerNum).OrderBy(n => n));
    }

    [Fact]
    public void StageHasTheGridTheHudAndWanderingBugs()
    {
        using var p = Stage.Start(Warehouse);
        var blocks = GameObject.FindGameObjectsWithTag("Block").Select(b => b.GetComponent<BlockScript>()).ToList();
        Assert.Equal(2 * 21 + 2 * 14, blocks.Count(b => b.type == "Border"));
        Assert.Contains(blocks, b => b.blockModel == "Crate");
        // 266 cells is 19 columns by 14 rows, the same count that loadLevel returns in
        // OwnGapsTests.
        Assert.Equal(266, GameObject.FindGameObjectsWithTag("Grid").Length);
        GameObject[] bugs = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(4 + 1 + 1, bugs.Length);
        Assert.True(p.Shows("Level 1") && p.Shows("Lives: 3") && p.Shows("Bugs: 6") && p.Shows("Tester") && p.Shows("Kills: 0"));
        Assert.True(p.Shows("Time: 100") || p.Shows("Time: 99"));

        Vector3[] before = bugs.Select(b => b.transform.position).ToArray();
        p.Do("wait 5");
        // Five seconds take the timer from 100 or 99 down to 95 or 94. Either start value passes,
        // because a second may already have ticked at the first read.
        Assert.True(p.Shows("Time: 94") || p.Shows("Time: 95"));
        Assert.Contains(bugs, b => !before.Contains(b.transform.position));
    }

    [Fact]
    public void ClearedStageReportsPaysAndLoadsTheNext()
    {
        using var p = Stage.Start(Warehouse);
        Stage.CrushTheLastBug(p);
        Assert.True(p.Shows("Bugs: 0"));
        p.Do("wait 3");
        Assert.True(p.Shows("Stage 1 Complete") && p.Shows("Gold +1") && p.Shows("Exp +1"));
        Assert.Equal((1, 2), (SaveLoad.LoadPlayerStats().gold, SaveLoad.LoadPlayerStats().exp));
        p.Do("wait 3");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(p.Shows("Level 2") && p.Shows("Lives: 3") && p.Shows("Bugs: 7"));
    }

    [Fact]
    public void ClearingStage30EndsTheGame()
    {
        using var p = Stage.Start(Warehouse);
        // At level 30 this clear ends the game: the report shows level 31 with a 100-gold bonus,
        // and the save holds 130 gold.
        GameScore.currentLevel = 30;
        Stage.CrushTheLastBug(p);
        p.Do("wait 6");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        Assert.True(p.Shows("Reached Level: 31 / 100 Gold rewarded!"));
        Assert.Equal(30 + 100, SaveLoad.LoadPlayerStats().gold);
    }

    [Fact]
    public void LastLifeLostGoesToGameOverWithTheBonusThenTheMenu()
    {
        using var p = Stage.Start(Warehouse);
        GameScore.lives = 1;
        GameScore.currentLevel = 10;
        // With one life left, the bug beside the tank ends the game. At level 10 the reward shown
        // and saved is 10 gold, and no drop message appears.
        Stage.BugBesideTheTank();
        p.Do("wait 5");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        Assert.True(p.Shows("Reached Level: 10 / 10 Gold rewarded!") && !p.Shows("Player Dropped!"));
        Assert.Equal(10, SaveLoad.LoadPlayerStats().gold);
        p.Do("wait 3");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PausePopupCancelsAndConfirmEndsTheGameAsDropped()
    {
        using var p = Stage.Start(Warehouse);
        p.Do("Escape");
        Assert.True(p.Shows("Exit game?"));
        p.Do("Escape");
        Assert.False(p.Shows("Exit game?"));
        p.Do("Escape", "Space");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        Assert.True(p.Shows("Player Dropped!") && p.Shows("Reached Level: 1 / 0 Gold rewarded!"));
        p.Do("wait 0.5", "Escape");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
