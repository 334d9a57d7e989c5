// Runs the scripts a command at a time, as a player would: keys, typed text and the mouse go to
// the stand-in's Input, the frames run, and the screen is the text of every TextMesh on it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Driver
{
    const float Settle = 0.5f;

    /// <summary>A fresh start of the program on the given save folder and scene.</summary>
    public Driver(string saveFolder, string dataFolder, string scene = "MainMenu", int? editorLevel = null)
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        Application.persistentDataPath = Path.GetFullPath(saveFolder);
        Application.dataPath = Path.GetFullPath(dataFolder);
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Scripts", "LevelEditor"));
        Scenes.editorLevel = editorLevel;
        Engine.sceneBuilder = Scenes.Build;
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    public bool Quit => Application.quitRequested;

    public void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Quit; i++) Engine.Step();
    }

    static KeyCode[] Keys(string chord) =>
        chord.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Length == 1 && char.IsDigit(k[0]) ? "Alpha" + k : k, true)).ToArray();

    void Press(KeyCode[] keys, float seconds)
    {
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        Engine.Step();
        Frames(seconds - Time.deltaTime);
        foreach (KeyCode k in keys) Input.SetKey(k, false);
        Engine.Step();
    }

    /// <summary>Runs one command and gives the screen after it.</summary>
    public string Run(string line)
    {
        try
        {
            return Command(line);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            return "Unknown command: " + line;
        }
    }

    string Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Screen();
        string rest = words.Length > 1 ? words[1] : string.Empty;
        float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait":
                Frames(Number(rest));
                return Screen();
            case "hold":
                string[] held = rest.Split(' ');
                Press(Keys(held[0]), Number(held[1]));
                break;
            case "type":
                // As a click into the name field: a field that is not focused gets focus first.
                if (!UnityEngine.Object.FindObjectsOfType<InputField>().Any(f => f.isFocused))
                    UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.GetComponentInParent<Canvas>()?.enabled ?? true)?.ActivateInputField();
                Input.Type(rest);
                Engine.Step();
                break;
            case "click":
            case "rclick":
                string[] at = rest.Split(' ');
                Input.mousePosition = new Vector3(Number(at[0]), Number(at[1]), 0);
                Press(new[] { words[0] == "click" ? KeyCode.Mouse0 : KeyCode.Mouse1 }, Time.deltaTime);
                break;
            case "find":
                return string.Join("\n", GameObject.FindGameObjectsWithTag(rest).Select(g =>
                    g.name + " " + string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##}", g.transform.position.x, g.transform.position.y, g.transform.position.z)));
            default:
                Press(Keys(words[0]), Time.deltaTime);
                break;
        }
        Frames(Settle);
        return Screen();
    }

    /// <summary>The scene's name, then each active TextMesh's text with its colour; drop shadows left out.</summary>
    public string Screen()
    {
        var text = new StringBuilder(SceneManager.GetActiveScene().name);
        foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
        {
            if (t.name == "drop" || string.IsNullOrEmpty(t.text)) continue;
            Color32 c = t.color;
            text.Append($"\n[{c.r:X2}{c.g:X2}{c.b:X2}] {t.text.Replace("\n", " / ")}");
        }
        foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>())
            if (f.GetComponentInParent<Canvas>()?.enabled ?? true) text.Append("\n[field] " + f.text + (f.isFocused ? "_" : ""));
        return text.ToString();
    }
}
