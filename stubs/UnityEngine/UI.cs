// Stand-in for Unity's UI and scene management: Text, Image, and SceneManager, which raises
// sceneLoaded so that the host can build the scene's objects.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color;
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
        static string active = "";
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        /// <summary>The loaded scene's objects go, but for those kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(string name)
        {
            Debug.Log("LoadScene " + name);
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToArray())
            {
                Object.Destroy(g);
            }
            active = name;
            sceneLoaded?.Invoke(new Scene { name = name });
        }

        public static void LoadSceneAsync(string name)
        {
            LoadScene(name);
        }
    }
}
