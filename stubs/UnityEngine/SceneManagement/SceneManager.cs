// Stand-in for Unity's UnityEngine.SceneManagement (no scene files exist: scenes load empty; the loaded names are kept).
using System.Collections.Generic;
using StandIns;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private static readonly List<string> loaded = new List<string>();

        static SceneManager()
        {
            Host.RegisterReset(() => loaded.Clear());
        }

        internal static IReadOnlyList<string> LoadedScenes
        {
            get { return loaded; }
        }

        // Done on a later frame; a Single load first ends every object not kept by DontDestroyOnLoad.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            Host.Later(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    Object.DestroyAllNotKept();
                    loaded.Clear();
                }
                loaded.Add(sceneName);
                operation.done = true;
            });
            return operation;
        }

        // As Unity does, a scene that is not loaded gives no operation (null) and an error in the log.
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!loaded.Contains(sceneName))
            {
                Debug.LogError("Scene to unload is invalid: " + sceneName);
                return null;
            }
            var operation = new AsyncOperation();
            Host.Later(() =>
            {
                loaded.Remove(sceneName);
                operation.done = true;
            });
            return operation;
        }
    }
}
