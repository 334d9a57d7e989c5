// The special blocks of a stage: bombs, Factory lasers and mud.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks bombs, Factory lasers and mud on stages chosen by Random's seed. Stage clears the layout
/// and places blocks and bugs by tile, and time is advanced through Play's wait and hold commands
/// or directly with Engine.Step. The assertions look at whether objects still exist, at tiles, at
/// the laser's flag and at frame counts.
/// </summary>
public class SpecialsTests
{
    /// <summary>
    /// Seeds for Stage.Start; the second must give the Factory theme, which is asserted before the
    /// laser is used.
    /// </summary>
    const int Warehouse = 14, FactoryWithLasers = 15;

    /// <summary>
    /// Steps one frame at a time until the tank's x reaches x, stopping after 500 frames so a tank
    /// that never gets there cannot hang the test; the frame count is returned.
    /// </summary>
    static int FramesTo(GameObject tank, float x)
    {
        int frames = 0;
        for (; tank.transform.position.x < x && frames < 500; frames++) Engine.Step();
        return frames;
    }

    [Fact]
    public void AStruckBombBlowsUpPushingBlocksAndKillingWhatIsBeside()
    {
        using var p = Stage.Start(Warehouse);
        Stage.Clear();
        GameObject bomb = Stage.Block(1, 13, "Bomb"), below = Stage.Block(1, 12);
        GameObject bug = Stage.Bug(2, 13);
        Stage.Block(3, 13);
        Stage.Block(2, 12);
        Stage.Block(2, 14);
        // The tank stands on (1,14), so S and Space push the bomb below it, while the bug at
        // (2,13) is boxed in on three sides.
        p.Do("hold S 0.05", "Space");
        Assert.True(bomb && Stage.Tank() != null && bug);

        p.Do("wait 2");
        Assert.False(bomb);
        Assert.False(bug);
        Assert.Null(Stage.Tank());
        // The block under the bomb is pushed further down, past row 12.
        Assert.True(Stage.Tile(below).Item2 < 12);
    }

    [Fact]
    public void FactoryLasersCycleAndTheBeamKillsATank()
    {
        using var p = Stage.Start(FactoryWithLasers);
        Assert.Equal("Factory", Stage.Theme);
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Block").Concat(GameObject.FindGameObjectsWithTag("Enemy")))
            if (go.GetComponent<BlockScript>()?.type != "Border" && go.GetComponent<BlockScript>()?.type != "Laser") Object.Destroy(go);
        BlockScript laser = GameObject.FindGameObjectsWithTag("Block").Select(b => b.GetComponent<BlockScript>()).First(b => b.type == "Laser");
        (int x, int z) = Stage.Tile(laser.gameObject);

        p.Do("wait 3");
        Assert.False(laser.laserOn);
        p.Do("wait 2");
        Assert.True(laser.laserOn);
        p.Do("wait 2");
        Assert.False(laser.laserOn);
        // Same row, three tiles toward the middle of the stage: a laser at x 4 puts the tank on
        // tile 7, world x 56.
        Stage.Tank().transform.position = new Vector3((x > 9 ? x - 3 : x + 3) * 8, 0, z * 8);
        p.Do("wait 4");
        Assert.NotNull(Stage.Tank());
        p.Do("wait 1");
        Assert.True(laser.laserOn);
        Assert.Null(Stage.Tank());
    }

    [Fact]
    public void MudHalvesTheTanksSpeed()
    {
        using var p = Stage.Start(Warehouse);
        Stage.Clear();
        Stage.Block(3, 14, "Mud");
        GameObject tank = Stage.Tank();
        Input.SetKey(KeyCode.D, true);
        int dry = FramesTo(tank, 16), muddy = FramesTo(tank, 24);
        // The tank starts at x 8, so the dry count covers one tile and the muddy count the next
        // tile, onto the mud at (3,14); half speed roughly doubles the frames, with slack either
        // side.
        Assert.InRange(muddy, 1.7 * dry, 2.3 * dry);
    }
}
