// Stand-in for the Unity engine's scene manager: the host registers each scene's builder with
// Engine.AddScene in build order.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        static Scene active;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int sceneBuildIndex) { Load(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation { buildIndex = Engine.scenes.FindIndex(s => s.name == sceneName) };
            Engine.loads.Add(load);
            return load;
        }

        // Drops every object not kept, builds the scene, wakes what it made, then tells the listeners.
        internal static void Load(int buildIndex)
        {
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Engine.Kill(o);
            active = new Scene { name = Engine.scenes[buildIndex].name, buildIndex = buildIndex };
            Engine.loading = true;
            Engine.scenes[buildIndex].build();
            Engine.loading = false;
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null).ToList()) o.Wake();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            sceneLoaded = null;
            active = new Scene();
        }
    }
}
