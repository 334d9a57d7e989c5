// Job 13, the online lobby on the Photon stand-in, and job 14, the level editor scene.
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyEditorTests
{
    [Fact]
    public void OnlineLobbyCreatesARoomAndRefusesToStartAlone()
    {
        using var p = new Play();
        p.Do("Space", "DownArrow", "Space", "wait 0.5");
        Assert.Equal("MpLobby", SceneManager.GetActiveScene().name);
        Assert.True(p.Shows("Create Game") && p.Shows("Join Random Game") && p.Shows("1/8"));

        p.Do("type MyRoom", "Return", "Space");
        Assert.Equal("MyRoom", PhotonNetwork.room.name);
        Assert.True(p.Shows("Tester") && p.Shows("Start Game") && !p.Shows("Create Game"));
        // With only the host in the room, Start Game leaves the scene as it was.
        p.Do("Space");
        Assert.Equal("MpLobby", SceneManager.GetActiveScene().name);

        p.Do("Escape");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(PhotonNetwork.inRoom);
    }

    // The editor's camera looks down on the grid: tile (x, z) is under this screen point.
    static string At(int x, int z) => $"{(int)((x * 8 - 80) / (64 * 16f / 9) * 640 + 640)} {(int)((z * 8 - 60) / 64f * 360 + 360)}";

    [Fact]
    public void EditorPaintsErasesAndExportsWhatLoadLevelReads()
    {
        using var p = new Play("LevelEditor", 2);
        string export = Path.Combine(p.Folder, "data", "Scripts", "LevelEditor", "ExportedLevels.txt");
        string level = File.ReadAllLines(Path.Combine(UnityEngine.Resources.root, "Levels.txt"))[2];
        p.Do("F5");
        Assert.Equal(level, File.ReadAllText(export));

        int[] cells = level.Split(',').Select(int.Parse).ToArray();
        // Cells run column by column, 14 per x, starting from (1, 1): tile (2, 3) is index 14 + 2
        // = 16.
        int Index(int x, int z) => (x - 1) * 14 + z - 1;
        (int, int)[] filled = Enumerable.Range(1, 19).SelectMany(x => Enumerable.Range(1, 14).Select(z => (x, z))).Where(c => cells[Index(c.x, c.z)] == 1).ToArray();
        (int x, int z) empty = Enumerable.Range(1, 19).SelectMany(x => Enumerable.Range(1, 14).Select(z => (x, z))).First(c => cells[Index(c.x, c.z)] == 0);

        // A left click fills the empty tile and a right click erases the first filled one. A left
        // click on a tile that is already filled changes nothing.
        p.Do("click " + At(empty.x, empty.z), "rclick " + At(filled[0].Item1, filled[0].Item2), "click " + At(filled[1].Item1, filled[1].Item2));
        // After LeftShift, a left click erases instead of filling.
        p.Do("LeftShift", "click " + At(filled[2].Item1, filled[2].Item2), "F5");
        cells[Index(empty.x, empty.z)] = 1;
        cells[Index(filled[0].Item1, filled[0].Item2)] = 0;
        cells[Index(filled[2].Item1, filled[2].Item2)] = 0;
        Assert.Equal(string.Join(",", cells), File.ReadAllText(export));
    }
}
