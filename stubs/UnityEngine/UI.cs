// Stand-in for UnityEngine.UI's InputField and Canvas, and UnityEngine.SceneManagement. Typed
// text goes to a focused InputField; Return ends the edit, as a single-line field does.
namespace UnityEngine.UI
{
    public class Canvas : Behaviour { }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
        bool focused;
        bool replaceOnType;

        public bool isFocused => focused;

        /// <summary>Focuses the field with its text selected, so typing replaces it.</summary>
        public void ActivateInputField() { focused = true; replaceOnType = true; }
        public void DeactivateInputField() => focused = false;

        void Update()
        {
            if (!focused) return;
            if (Input.inputString.Length > 0)
            {
                text = (replaceOnType ? string.Empty : text) + Input.inputString;
                replaceOnType = false;
            }
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) focused = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Switches at the end of the frame: every object goes and the new scene is built.</summary>
        public static void LoadScene(string sceneName) => World.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = World.sceneName };
    }
}
