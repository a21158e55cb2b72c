// Stand-in for Unity's UI (UnityEngine.UI), scene management (UnityEngine.SceneManagement) and
// UnityEngine.Animations, which the scripts name only in a using.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
        public float fillAmount = 1f;
        /// <summary>
        /// raycastTarget starts false in this stub, whereas Unity's Graphic starts with it true.
        /// </summary>
        public bool raycastTarget;
    }

    public class Slider : Component
    {
        public float value;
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
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadAsync(Engine.Scenes.FindIndex(s => s.Key == sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Engine.LoadAsync(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene < 0 ? string.Empty : Engine.Scenes[Engine.ActiveScene].Key };
        }
    }
}

namespace UnityEngine.Animations
{
    internal class NamespacePlaceholder { }
}
