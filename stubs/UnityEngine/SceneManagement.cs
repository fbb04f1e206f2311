// Stand-in for Unity's engine: the scene and event namespaces the project names (UnityEngine.SceneManagement, UnityEngine.Events).
namespace UnityEngine.SceneManagement
{
    /// <summary>The stand-in has one scene, built by the player; nothing is loaded.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
