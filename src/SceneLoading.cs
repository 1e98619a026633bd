/*
 * Carries out scene requests raised on a LoadSceneEvent. It can do a full scene change behind a
 * fading loading screen, or load or unload an additive scene while DoozyUI elements are shown or
 * hidden. Only one operation runs at a time: loadingCoroutine holds it, each entry point ignores
 * calls while it is set, and each coroutine clears it when done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DoozyUI;

namespace CryptoKing
{
    public class SceneLoading : MonoBehaviour
    {
        [Header("Configuration Fields")]
        [SerializeField] private bool dontDestroyOnLoad;

        [Header("Required Fields")]
        [SerializeField] private LoadSceneEvent eventRelayer;
        [SerializeField] private LoadingScreenController loadingScreenPrefab;

        private Coroutine loadingCoroutine;

        public bool IsLoading
        {
            get { return loadingCoroutine != null; }
        }

        public void LoadScene(string sceneName)
        {
            // A call made while busy is dropped, not queued.
            if (loadingCoroutine == null)
                loadingCoroutine = StartCoroutine(Load(sceneName));
        }

        public void LoadSceneAdditive(LoadSceneDetail detail)
        {
            if (loadingCoroutine == null)
                loadingCoroutine = StartCoroutine(LoadAdditive(detail));
        }

        public void UnloadSceneAdditive(LoadSceneDetail detail)
        {
            if (loadingCoroutine == null)
                loadingCoroutine = StartCoroutine(UnloadAdditive(detail));
        }

        private void Awake()
        {
            if (dontDestroyOnLoad)
                DontDestroyOnLoad(gameObject);
        }

        private void OnEnable()
        {
            eventRelayer.AddListener(this);
        }

        private void OnDisable()
        {
            eventRelayer.RemoveListener(this);
        }

        private IEnumerator Load(string sceneName)
        {
            // The screen survives the scene change because LoadingScreenController calls
            // DontDestroyOnLoad in its Awake. This coroutine runs on this object, so unless the
            // object also persists, it stops when the old scene unloads.
            var loadingScreen = Instantiate(loadingScreenPrefab);

            if (loadingScreen != null)
            {
                yield return StartCoroutine(loadingScreen.FadeIn());
                // The screen is fully opaque before the old scene is replaced.
                yield return SceneManager.LoadSceneAsync(sceneName);
                yield return StartCoroutine(loadingScreen.FadeOut());

                Destroy(loadingScreen.gameObject);
                // Cleared last, so IsLoading stays true through the fade out.
                loadingCoroutine = null;
            }
            else
            {
                loadingCoroutine = null;
                yield break;
            }
        }

        private IEnumerator LoadAdditive(LoadSceneDetail detail)
        {
            yield return SceneManager.LoadSceneAsync(detail.TargetScene, LoadSceneMode.Additive);
            // Waiting one more frame lets the newly loaded scene's scripts run before its UI
            // elements are addressed by name.
            yield return new WaitForEndOfFrame();

            UIManager.HideUiElement(detail.ElementToHide, detail.ElementCategory);
            UIManager.ShowUiElement(detail.ElementToShow, detail.ElementCategory);

            loadingCoroutine = null;
        }

        private IEnumerator UnloadAdditive(LoadSceneDetail detail)
        {
            // The element is shown before the scene is removed rather than after.
            UIManager.ShowUiElement(detail.ElementToShow, detail.ElementCategory);
            yield return SceneManager.UnloadSceneAsync(detail.TargetScene);

            loadingCoroutine = null;
        }
    } // SceneLoading class
}
