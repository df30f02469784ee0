// Part of the stand-in for Unity: a scene loads between two frames.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    public static void LoadScene(string name) => Engine.next = name;
    public static Scene GetActiveScene() => new() { name = Engine.scene };
}
