// Stand-in for UnityEngine.SceneManagement: scenes load at the end of the frame from Assets/Scenes (not Unity's code).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { PlayerLoop.sceneToLoad = sceneName; }
    }
}
