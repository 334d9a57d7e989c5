// Stand-in for UnityEngine.Resources. Load(path) finds Resources/<path>.<ext> beside the built
// assemblies, case aside: .prefab a GameObject placeholder, .txt a TextAsset, other extensions
// blank art of their type; nothing there gives null.
//
// A .prefab placeholder is a text file, one line an object or a component, two spaces of indent a
// level; "#" starts a comment:
//   Name tag=Button layer=5 pos=0,1,0 rot=0,90,0 scale=1,1,1 active=false
//     +BoxCollider size=8,8,8 center=0,4,0
//     +TextMesh text="Two words" color=150,150,150
//     child
//       +MeshRenderer
// A component line sets public fields or properties of the component on the object above it;
// vectors and colours take commas (colours 0-255), lists take ";", objects a Resources path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Resources has no root field; here it can be pointed at another folder, and the next
    /// Load sees that root differs from the folder last indexed, clears the cache and lists the new
    /// folder.
    /// </summary>
    public static class Resources
    {
        /// <summary>The Resources folder; by default the one beside the assemblies.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static Dictionary<string, List<string>> index;
        static string indexed;
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            [".prefab"] = typeof(GameObject), [".txt"] = typeof(TextAsset), [".mat"] = typeof(Material),
            [".mesh"] = typeof(Mesh), [".png"] = typeof(Texture), [".font"] = typeof(Font),
            [".wav"] = typeof(AudioClip), [".mixer"] = typeof(AudioMixer),
        };

        static List<string> Files(string path)
        {
            if (indexed != root)
            {
                indexed = root;
                cache.Clear();
                index = !Directory.Exists(root) ? new Dictionary<string, List<string>>() :
                    Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                        .GroupBy(f => Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/').ToLowerInvariant())
                        .ToDictionary(g => g.Key, g => g.ToList());
            }
            return index.TryGetValue(path.ToLowerInvariant(), out var files) ? files : new List<string>();
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            foreach (string file in Files(path))
            {
                if (!kinds.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out Type kind)) continue;
                if (type == typeof(Sprite) && kind == typeof(Texture)) kind = typeof(Sprite);
                if (!type.IsAssignableFrom(kind)) continue;
                if (!cache.TryGetValue((file, kind), out Object asset))
                    cache[(file, kind)] = asset = Read(file, kind, Path.GetFileName(path));
                return asset;
            }
            return null;
        }

        static Object Read(string file, Type kind, string name)
        {
            // The loaded GameObject takes its name from the first object line of the file. Unity
            // instead names a loaded prefab after its file.
            if (kind == typeof(GameObject)) return Prefab.Parse(File.ReadAllLines(file));
            Object asset = (Object)Activator.CreateInstance(kind);
            asset.name = name;
            if (asset is TextAsset text) text.text = File.ReadAllText(file);
            if (asset is AudioMixer mixer)
                foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
                    mixer.groups.Add(new AudioMixerGroup { name = line.Trim() });
            return asset;
        }
    }

    static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Parse(string[] lines)
        {
            World.loadingAsset = true;
            try
            {
                var stack = new List<GameObject>();
                GameObject root = null;
                foreach (string raw in lines)
                {
                    string line = raw.Split('#')[0].TrimEnd();
                    if (line.Trim().Length == 0) continue;
                    int depth = (line.Length - line.TrimStart().Length) / 2;
                    List<string> words = Split(line.Trim());
                    if (words[0].StartsWith("+"))
                    {
                        Component c = stack[depth - 1].Attach(ComponentType(words[0].Substring(1)));
                        foreach (string w in words.Skip(1)) Set(c, w);
                        continue;
                    }
                    var go = new GameObject(words[0]);
                    if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
                    else root = go;
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                    foreach (string w in words.Skip(1))
                    {
                        (string key, string value) = Pair(w);
                        switch (key)
                        {
                            case "tag": go.tag = value; break;
                            case "layer": go.layer = int.Parse(value); break;
                            case "pos": go.transform.localPosition = (Vector3)Value(typeof(Vector3), value); break;
                            case "rot": go.transform.localRotation = Quaternion.Euler((Vector3)Value(typeof(Vector3), value)); break;
                            case "scale": go.transform.localScale = (Vector3)Value(typeof(Vector3), value); break;
                            case "active": go.SetActiveSilently(bool.Parse(value)); break;
                            default: throw new FormatException("Unknown object setting " + key);
                        }
                    }
                }
                return root;
            }
            finally { World.loadingAsset = false; }
        }

        static List<string> Split(string line)
        {
            var words = new List<string>();
            var current = new System.Text.StringBuilder();
            bool quoted = false;
            foreach (char ch in line)
            {
                if (ch == '"') { quoted = !quoted; continue; }
                if (ch == ' ' && !quoted) { if (current.Length > 0) words.Add(current.ToString()); current.Clear(); continue; }
                current.Append(ch);
            }
            if (current.Length > 0) words.Add(current.ToString());
            return words;
        }

        static (string, string) Pair(string word)
        {
            int eq = word.IndexOf('=');
            return eq < 0 ? (word, "true") : (word.Substring(0, eq), word.Substring(eq + 1));
        }

        static Type ComponentType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            return types[name] = t ?? throw new FormatException("Unknown component " + name);
        }

        static void Set(Component c, string word)
        {
            (string key, string value) = Pair(word);
            FieldInfo f = c.GetType().GetField(key, BindingFlags.Instance | BindingFlags.Public);
            if (f != null) { f.SetValue(c, Value(f.FieldType, value)); return; }
            PropertyInfo p = c.GetType().GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
            if (p == null || !p.CanWrite) throw new FormatException(c.GetType().Name + " has no " + key);
            p.SetValue(c, Value(p.PropertyType, value));
        }

        static object Value(Type type, string value)
        {
            float[] n() => value.Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(string)) return value;
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(int)) return int.Parse(value);
            if (type == typeof(float)) return n()[0];
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(Vector3)) { var v = n(); return new Vector3(v[0], v[1], v[2]); }
            if (type == typeof(Vector2)) { var v = n(); return new Vector2(v[0], v[1]); }
            if (type == typeof(Color32) || type == typeof(Color))
            {
                var v = n();
                Color32 c = new Color32((byte)v[0], (byte)v[1], (byte)v[2], (byte)(v.Length > 3 ? v[3] : 255));
                return type == typeof(Color) ? (object)(Color)c : c;
            }
            if (type == typeof(List<string>)) return value.Split(';').ToList();
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(value, type);
            throw new FormatException("Cannot read " + type.Name);
        }
    }
}
