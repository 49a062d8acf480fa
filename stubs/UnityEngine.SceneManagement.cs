// A plain stand-in for Unity's scene loading (namespace UnityEngine.SceneManagement), not Unity itself: Unity's scene
// files are not read; the host registers a builder for each scene by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
  public struct Scene
  {
    public GameObject[] GetRootGameObjects() => GameObject.scene.Where(g => g.transform.parent == null).ToArray();
  }

  public static class SceneManager
  {
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

    public static void Register(string sceneName, Action build) => builders[sceneName] = build;

    public static Scene GetActiveScene() => new Scene();

    /// <summary>
    /// Destroys every object that DontDestroyOnLoad did not keep, builds the scene, then wakes all of it before any
    /// Start.
    /// </summary>
    public static void LoadScene(string sceneName)
    {
      foreach (GameObject root in GameObject.scene.Where(g => g.transform.parent == null && !g.kept).ToArray())
      {
        Object.Destroy(root);
      }
      builders[sceneName]();
      Engine.Wake();
    }
  }
}
