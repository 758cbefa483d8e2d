// Stand-in for the Unity engine, not Unity itself: the UI components and the scene loading that the scripts call.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // The load happens at the end of the frame; the scenes by build index come from PlayerLoop.Boot.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.RequestScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => PlayerLoop.RequestScene(PlayerLoop.SceneIndex(sceneName));
    }
}
