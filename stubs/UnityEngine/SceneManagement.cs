// Stand-in for the Unity engine (Unity itself can't be had here): scene loading and UI text, with only
// the members that src/ and example/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex, int handle);

    public static class SceneManager
    {
        // The host's builders, by build index, and the open scene's objects.
        public static readonly List<Action> buildScenes = new();
        public static readonly List<GameObject> objects = new();
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Removes the open scene's objects and builds the scene registered under the index.
        public static void LoadScene(int sceneBuildIndex)
        {
            objects.Clear();
            active = new Scene(sceneBuildIndex, active.handle + 1);
            buildScenes[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
