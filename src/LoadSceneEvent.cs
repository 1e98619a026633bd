/*
 * A ScriptableObject event channel that forwards scene requests to each SceneLoading in
 * eventListeners. SceneLoading joins the channel in OnEnable and leaves it in OnDisable, and a
 * busy listener ignores the request.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Serialized Events/Load Scene")]
    public class LoadSceneEvent : SerializedEvent<SceneLoading>
    {
        public void LoadScene(string sceneName)
        {
            eventListeners.ForEach(sceneLoading => sceneLoading.LoadScene(sceneName));
        }

        public void LoadSceneAdditive(LoadSceneDetail detail)
        {
            eventListeners.ForEach(sceneLoading => sceneLoading.LoadSceneAdditive(detail));
        }

        public void UnloadSceneAdditive(LoadSceneDetail detail)
        {
            eventListeners.ForEach(sceneLoading => sceneLoading.UnloadSceneAdditive(detail));
        }
    }
}
