// Plain stand-in for the Unity engine (not the engine's code), written from the game's callers:
// the active scene and the host's per-build-index scene callbacks.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    internal readonly SceneData data;
    internal Scene(SceneData data) { this.data = data; }
    public int buildIndex => data?.buildIndex ?? -1;
    public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.roots.Where(g => !g.destroyed).ToArray();
}

public static class SceneManager
{
    public static int sceneCountInBuildSettings => Engine.builds.Count;
    public static Scene GetActiveScene() => new Scene(Engine.active);
    /// <summary>Host side: the callback builds the scene of that build index.</summary>
    public static void RegisterScene(int buildIndex, Action build) => Engine.builds[buildIndex] = build;
    /// <summary>Applied at the end of the current (or next) Engine.Step.</summary>
    public static void LoadScene(int sceneBuildIndex)
    {
        if (!Engine.builds.ContainsKey(sceneBuildIndex))
        {
            Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it is not in the build settings");
            return;
        }
        Engine.pendingLoad = sceneBuildIndex;
    }
}
