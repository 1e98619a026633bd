/*
 * Shows the local time in three text fields and blinks an indicator object at a fixed interval,
 * each driven by its own coroutine. Both coroutines start on enable and stop on disable, and their
 * handles are kept so the pause handler can stop the time coroutine and restart it. The time
 * coroutine refreshes the text, then sleeps until the next minute boundary, so after a pause it is
 * restarted rather than left to finish a stale wait.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;

namespace CryptoKing
{
    public class ClockDisplay : MonoBehaviour
    {
        #region Configuration Fields

        [Header("Configuration Fields")]
        [SerializeField]
        private float flickerTime;

        #endregion

        #region Required Fields

        [Header("Required Fields")]
        [SerializeField]
        private TextMeshProUGUI hourText;
        [SerializeField]
        private TextMeshProUGUI minuteText;
        [SerializeField]
        private TextMeshProUGUI symText;
        [SerializeField]
        private GameObject indicatorGO;

        #endregion

        private Coroutine displayTimeCoroutine;
        private Coroutine flickerCoroutine;
        /// <summary>
        /// Built once in Awake from flickerTime and reused for every blink, so changing flickerTime
        /// after Awake has no effect.
        /// </summary>
        private WaitForSeconds flickerInterval;

        private void Awake()
        {
            flickerInterval = new WaitForSeconds(flickerTime);
        }

        private void OnEnable()
        {
            displayTimeCoroutine = StartCoroutine(DisplayTime());
            flickerCoroutine = StartCoroutine(FlickerIndicator());
        }

        private void OnDisable()
        {
            StopCoroutine(displayTimeCoroutine);
            StopCoroutine(flickerCoroutine);
        }

        /// <summary>
        /// On pause (status true) the display coroutine stops; on resume (also sent once at start-up)
        /// the running one is replaced, so the current time shows at once.
        /// </summary>
        private void OnApplicationPause(bool status)
        {
            StopCoroutine(displayTimeCoroutine);
            if (!status)
            {
                displayTimeCoroutine = StartCoroutine(DisplayTime());
            }
        }

        private IEnumerator DisplayTime()
        {
            while (true)
            {
                var time = DateTime.Now;

                // "hh" is the 12-hour hour and "tt" the culture's AM/PM designator, so the three
                // fields together read like 09, 05, PM.
                hourText.SetText(time.ToString("hh"));
                minuteText.SetText(time.ToString("mm"));
                symText.SetText(time.ToString("tt"));

                // Sleeps until the next minute starts: at 10:41:15 it waits 45 seconds, so the
                // text changes close to 10:42:00.
                yield return new WaitForSeconds(60 - time.Second);
            }
        }

        private IEnumerator FlickerIndicator()
        {
            while (true)
            {
                yield return flickerInterval;

                // Each step flips the current state, so one full on-and-off blink takes twice
                // flickerTime.
                indicatorGO.SetActive(!indicatorGO.activeSelf);
            }
        }
    }
}
