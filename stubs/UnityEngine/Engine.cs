// Stand-in for Unity's player loop, written for this project: it holds the live GameObjects and
// what the scripts asked of the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        internal static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();

        /// <summary>The scene that SceneManager.LoadScene asked for, or -1.</summary>
        internal static int sceneToLoad = -1;
    }
}
