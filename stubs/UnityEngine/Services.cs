// Stand-in for the Unity engine's services, UI text and scenes: only the members that src/ calls.
// Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode> { ["space"] = KeyCode.Space, ["Jump"] = KeyCode.Space };

        public static bool GetKeyDown(KeyCode key) => Engine.held.Contains(key) && !Engine.previous.Contains(key);
        public static bool GetKeyUp(string name) => !Engine.held.Contains(names[name]) && Engine.previous.Contains(names[name]);
        public static bool GetButton(string buttonName) => Engine.held.Contains(names[buttonName]);

        /// <summary>
        /// Any axis name other than "Horizontal" reads Up and Down, and only arrow keys count.
        /// Unity instead reads the Input Manager axes and throws on an unknown name.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.RightArrow, KeyCode.LeftArrow)
            : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

        private static float Axis(KeyCode positive, KeyCode negative) => (Engine.held.Contains(positive) ? 1 : 0) - (Engine.held.Contains(negative) ? 1 : 0);
    }

    public static class Time
    {
        /// <summary>
        /// This gains exactly 0.02 s per frame, unlike Unity's clock, which follows real time.
        /// </summary>
        public static float time => (float)(Engine.frames * Engine.step);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.active, name = Engine.scenes[Engine.active].name };

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.load = sceneBuildIndex;

        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
    }
}
