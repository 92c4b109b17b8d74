// Stand-ins for the game engine's UI module (UnityEngine.UI), scene manager (UnityEngine.SceneManagement) and
// event system (UnityEngine.EventSystems): the members that the game's scripts use.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float fill = 1;

        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0, 1); }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene loads at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.nextScene = sceneName;
        }

        public static void LoadSceneAsync(string sceneName)
        {
            Engine.nextScene = sceneName;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
