// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host registers a builder for each
// scene name; a load happens at the end of the frame, after every object but the kept ones is destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static string _pending;

        // Stand-in only: how the host builds the scene of that name.
        public static void AddScene(string sceneName, Action build) => Builders[sceneName] = build;

        public static void LoadScene(string sceneName) => _pending = sceneName;

        internal static void EndFrame()
        {
            if (_pending == null)
            {
                return;
            }

            Action build = Builders[_pending];
            _pending = null;
            PlayerLoop.Unload();
            build();
        }
    }
}
