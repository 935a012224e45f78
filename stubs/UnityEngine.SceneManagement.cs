// Stand-in for Unity's scene loading: the Host fills the list of the build's scenes with code that builds each.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex;
}

public static class SceneManager
{
    public static List<(string name, Action build)> scenes = new List<(string, Action)>();
    static int active;

    public static Scene GetActiveScene() => new Scene { buildIndex = active };

    public static void LoadScene(string name) => LoadScene(scenes.FindIndex(s => s.name == name));

    public static void LoadScene(int index)
    {
        active = index;
        GameObject.scene.Clear();
        scenes[index].build();
    }

    // Loading is instant here, so progress is already 0.9 and only activation waits.
    public static AsyncOperation LoadSceneAsync(int index) => new AsyncOperation { activate = () => LoadScene(index) };
}
