// The scenes: each holds what its scene file would, no more.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Driver hands Build to the engine as the scene builder and sets editorLevel before loading a
/// scene, so each scene load makes its objects here from nothing.
/// </summary>
public static class Scenes
{
    /// <summary>What the inspector would set on the level editor: load and levelToLoad.</summary>
    public static int? editorLevel;

    /// <summary>
    /// Components are added in the order given; with none, the result is a bare named object, such
    /// as SoundPlayer or fxHolder, that other code looks up by name.
    /// </summary>
    static GameObject Make(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The MainCamera tag is what lets Camera.main find this camera; the shop and garage hang their
    /// screens under it.
    /// </summary>
    static GameObject MainCamera(bool orthographic, params Type[] scripts)
    {
        GameObject go = Make("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        Camera cam = go.GetComponent<Camera>();
        cam.orthographic = orthographic;
        cam.orthographicSize = ScreenSize.height;
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The menus find SoundPlayer by name to play their blips, so that name must stay as it is.
    /// </summary>
    static void Audio()
    {
        Make("MusicPlayer", typeof(AudioSource), typeof(AudioFadeIn));
        Make("SoundPlayer");
        Make("KeyUpdater", typeof(KeyUpdater));
    }

    /// <summary>
    /// Driver treats a field under a disabled canvas as hidden: it leaves it off the screen and
    /// does not give it focus when text is typed.
    /// </summary>
    static void NameField(bool shown)
    {
        GameObject canvas = Make("Canvas", typeof(Canvas));
        canvas.GetComponent<Canvas>().enabled = shown;
        Make("InputField", typeof(InputField)).transform.parent = canvas.transform;
    }

    static GameObject Text(string name)
    {
        // Driver's screen lists TextMesh text, so these labels appear in its output once something
        // fills them.
        GameObject go = Make(name, typeof(TextMesh), typeof(MeshRenderer));
        go.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
        return go;
    }

    public static void Build(string scene)
    {
        switch (scene)
        {
            case "MainMenu":
                // The main menu, shop, garage, options and key screens all live on the one camera,
                // so they can reach each other with GetComponent.
                MainCamera(true, typeof(MainMenu), typeof(LobbyHandler), typeof(TankBuilder), typeof(ShopHandler),
                    typeof(OptionsHandler), typeof(KeyMapperHandler));
                Audio();
                NameField(false);
                Make("SteamScript", typeof(SteamScript));
                break;
            case "Game":
                GameObject cam = MainCamera(false);
                cam.transform.rotation = Quaternion.Euler(60, 0, 0);
                GameObject gui = Make("guiCam", typeof(Camera));
                gui.GetComponent<Camera>().orthographic = true;
                gui.GetComponent<Camera>().orthographicSize = ScreenSize.height;
                gui.transform.SetParent(cam.transform, false);
                Make("bkgPattern", typeof(MeshRenderer)).transform.SetParent(cam.transform, false);
                // PlayerScript finds GuiHandler through GameObject.Find("Scripts"), so this name
                // is load-bearing.
                Make("Scripts", typeof(PhotonView), typeof(GameSetup), typeof(GameHandler), typeof(GuiHandler), typeof(LoadLevel));
                Make("fxHolder");
                Audio();
                break;
            case "GameOver":
                MainCamera(true);
                Text("Gui_Status").transform.localPosition = new Vector3(0, 10, 20);
                Text("Gui_Dropped").transform.localPosition = new Vector3(0, -10, 20);
                Make("GameOverScript", typeof(GameOverScript));
                Audio();
                break;
            case "MpLobby":
                MainCamera(true);
                Make("NetworkManager", typeof(PhotonView), typeof(NetworkManager));
                NameField(true);
                Audio();
                break;
            case "LevelEditor":
                GameObject top = MainCamera(true, typeof(LoadLevel));
                // Straight down on the 21x16 grid of 8-unit tiles, its centre in the middle of the view.
                top.transform.position = new Vector3(80, 100, 60);
                top.transform.rotation = Quaternion.Euler(90, 0, 0);
                // A half-height of 64 shows 128 units, the 16 rows of 8-unit tiles.
                top.GetComponent<Camera>().orthographicSize = 64;
                LevelEditor editor = Make("LevelEditor", typeof(LevelEditor)).GetComponent<LevelEditor>();
                // With no level number given, the editor does not load a level, and levelToLoad
                // falls back to 0.
                editor.load = editorLevel.HasValue;
                editor.levelToLoad = editorLevel ?? 0;
                break;
            default:
                throw new ArgumentException("No scene named " + scene);
        }
    }
}
