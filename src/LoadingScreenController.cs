/*
 * Fades a CanvasGroup's alpha in or out over fadeDuration, and persists across scene loads so it
 * can cover a scene change. FadeIn and FadeOut are coroutines for callers to yield on. They start
 * the fade on this component, so it must be active.
 */
using System.Collections;
using UnityEngine;

namespace CryptoKing
{
    public class LoadingScreenController : MonoBehaviour
    {
        [Header("Required Fields")]
        [SerializeField] private CanvasGroup canvasGroup;

        [Header("Configuration Fields")]
        [SerializeField] private float fadeDuration = 0.5f;

        public IEnumerator FadeIn()
        {
            yield return StartCoroutine(Fade(0f, 1f));
        }

        public IEnumerator FadeOut()
        {
            yield return StartCoroutine(Fade(1f, 0f));
        }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private IEnumerator Fade(float startingAlpha, float targetAlpha)
        {
            // Time.deltaTime steps the loop: with a duration of 0.5, a fade in at 0.25 gives alpha
            // 0.5. The last frame can overshoot, so alpha is set exactly afterward. A fadeDuration
            // of 0 or less skips the loop and jumps straight to the target.
            for (float timeElapsed = 0f; timeElapsed < fadeDuration; timeElapsed += Time.deltaTime)
            {
                canvasGroup.alpha = Mathf.Lerp(startingAlpha, targetAlpha, timeElapsed / fadeDuration);
                yield return null;
            }

            canvasGroup.alpha = targetAlpha;
        }
    } // Class LoadingScreenController
}
