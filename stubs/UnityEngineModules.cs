// Stand-in for the engine's UI and scene modules.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // No scene is written, so none is loaded: only the progress is reported.
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => new AsyncOperation();
    }
}
