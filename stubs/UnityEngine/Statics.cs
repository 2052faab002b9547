// Stand-in for Unity's engine API, written for this project: input, time, application, scene
// loading and debug drawing as the scripts call them. Engine.cs acts on what they record.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Space, R, Escape, W, A, S, D, Mouse0 }

    /// <summary>What is held this frame, fed by the host, against what was held the frame before.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && GetKey(KeyCode.Mouse0);

        /// <summary>"Vertical" is W minus S, "Horizontal" D minus A.</summary>
        public static float GetAxisRaw(string axisName) =>
            axisName == "Vertical" ? Axis(KeyCode.W, KeyCode.S) : Axis(KeyCode.D, KeyCode.A);

        static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>Frames a second; -1 until a script sets it.</summary>
        public static int targetFrameRate = -1;

        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        /// <summary>There is no renderer: the ray is logged as a line on standard error.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) =>
            Console.Error.WriteLine("ray from " + start + " along " + dir + " " + color);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
