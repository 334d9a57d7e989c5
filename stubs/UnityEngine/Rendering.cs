// Stand-in for what Unity draws and plays: Camera (rays from screen points), renderers,
// materials, meshes, sprites, fonts, TextMesh, LineRenderer, ParticleSystem and audio. Nothing is
// drawn or heard; the values are kept so that the scripts and host/ can read them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = (float)Screen.width / Screen.height;
            float sx = pos.x / Screen.width * 2 - 1, sy = pos.y / Screen.height * 2 - 1;
            Transform t = transform;
            if (orthographic)
            {
                Vector3 origin = t.position + t.right * (sx * orthographicSize * aspect) + t.up * (sy * orthographicSize);
                return new Ray(origin, t.forward);
            }
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(t.position, t.forward + t.right * (sx * tan * aspect) + t.up * (sy * tan));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Material() { color = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        /// <summary>A blank Material when none is set.</summary>
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = string.Empty;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public float lineSpacing = 1f;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public TextAlignment alignment = TextAlignment.Left;
    }

    /// <summary>Alive for its duration after it is made.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        [NonSerialized] float born = Time.time;
        public bool IsAlive() => Time.time - born < duration;
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float time;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, even after a non-looping clip's length has
        /// passed. Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>A mixer's groups, by name.</summary>
    public class AudioMixer : Object
    {
        internal readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.Where(g => g.name.Contains(subPath)).ToArray();
    }
}
