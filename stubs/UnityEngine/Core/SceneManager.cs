// Stand-in for UnityEngine.SceneManagement (no Unity here): scene loads happen at the end of a frame; the host builds a scene's objects through sceneBuilder.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        /// <summary>The host's scene builder, called with the scene name after the old scene's roots (less DontDestroyOnLoad ones)
        /// are destroyed; Awake/OnEnable of what it builds run after it returns (see Engine.Build).</summary>
        public static Action<string> sceneBuilder;

        /// <summary>Scene names by build index (for LoadScene(int)); the host fills it.</summary>
        public static readonly List<string> buildScenes = new List<string>();

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Additive) Debug.LogWarning("LoadScene: additive loads are done as single loads here");
            Engine.pendingScene = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.sceneName = sceneName;
            Engine.sceneOps.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }

        static string NameOf(int index)
        {
            if (index < 0 || index >= buildScenes.Count) throw new ArgumentException("Scene with build index " + index + " is not in SceneManager.buildScenes");
            return buildScenes[index];
        }
    }
}
