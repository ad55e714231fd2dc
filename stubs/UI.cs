// Stand-ins for UnityEngine.UI (Image, Text, Toggle) and UnityEngine.SceneManagement
// (SceneManager, Scene): the host registers each scene's builder with SceneManager.AddScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(0, 0, 0);
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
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
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active;

        /// <summary>The host registers the code that builds a scene.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>The scene's objects go at once and the scene is built again; prefabs stay.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            active = sceneName;
            scenes[sceneName]();
        }
    }
}
