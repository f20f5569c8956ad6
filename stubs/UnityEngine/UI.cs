// Stand-in for Unity's UnityEngine.UI and UnityEngine.SceneManagement: the members the game's scripts use.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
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
        /// <summary>Takes effect at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => Host.Pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.Scene };
    }
}
