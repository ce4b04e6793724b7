// A plain stand-in for Unity's scene loading and TextMesh Pro text, which these machines cannot
// run. Not Unity: the scenes are the builders that the host registers with Engine.AddScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>The next frame destroys every object not kept by DontDestroyOnLoad and builds the scene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = sceneName;
            return new AsyncOperation();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
