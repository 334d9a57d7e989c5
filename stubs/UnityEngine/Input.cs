// Stand-in for UnityEngine.Input, Event and GUILayout. host/ sets held keys, mouse buttons and
// position and typed text; a key held in a frame where it was not held before is down in that
// frame, and up in the frame it is let go.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<KeyCode> order = new List<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        /// <summary>The text typed in this frame.</summary>
        public static string inputString { get; private set; } = string.Empty;

        /// <summary>host/: presses or lets go of a key or mouse button from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) { down.Add(key); order.Add(key); }
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        /// <summary>host/: text typed before the next frame.</summary>
        public static void Type(string text) => inputString += text;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            order.Clear();
            inputString = string.Empty;
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }

        internal static KeyCode FirstKeyDown() => order.FirstOrDefault(k => k < KeyCode.Mouse0 || k > KeyCode.Mouse6);

        /// <summary>Unity's names of the letter keys are the letters in lower case.</summary>
        static KeyCode Parse(string name) =>
            Enum.TryParse(name, true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown");

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static bool anyKeyDown => down.Count > 0;

        /// <summary>As Unity's default input settings: A/D and the arrows, W/S and the arrows.</summary>
        public static float GetAxisRaw(string axis)
        {
            bool plus, minus;
            if (axis == "Horizontal") { plus = GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow); minus = GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow); }
            else if (axis == "Vertical") { plus = GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow); minus = GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow); }
            else throw new ArgumentException("Input Axis " + axis + " is not setup.");
            return (plus ? 1 : 0) - (minus ? 1 : 0);
        }

        public static string[] GetJoystickNames() => new string[0];
    }

    public class Event
    {
        public static Event current { get; internal set; } = new Event();
        public KeyCode keyCode { get; internal set; }
    }

    public static class GUILayout
    {
        /// <summary>Drawing is not rebuilt.</summary>
        public static void Label(string text) { }
    }
}
