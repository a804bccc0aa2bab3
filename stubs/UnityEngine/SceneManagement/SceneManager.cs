// Stand-in for UnityEngine.SceneManagement: scenes are the builders registered with
// Host.RegisterScene; loading one replaces every object not kept by DontDestroyOnLoad.
namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public string name { get; private set; }
        internal Scene(string name) { this.name = name; }
    }

    public static partial class SceneManager
    {
        internal static Scene s_Active = new Scene(string.Empty);

        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
    }
}
