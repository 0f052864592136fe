// Stand-in for Unity's UI, scene manager and TextMeshPro, not their code: what the game's scripts in
// src/ call. Scenes are what the host registered with Host.AddScene.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame: every object not kept goes, then the scene is built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!Host.Scenes.ContainsKey(sceneName))
            {
                Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            Host.PendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.ActiveScene };
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
