// Stand-in for UnityEngine.SceneManagement: the game only imports the namespace (it loads scenes
// with Application.LoadLevel), so the class is empty.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
