/*
 * Sorts a slider value into minimum, maximum or in between and raises the matching event,
 * re-reading the slider's limits on each call, which overwrites the serialized minValue and
 * maxValue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CryptoKing
{
    public class UISliderEvents : MonoBehaviour
    {
        #region Inspector Variables

        [SerializeField] float maxValue;
        [SerializeField] float minValue;

        [Space]
        [SerializeField] Slider mySlider;

        [Header("Events")]
        [SerializeField] UnityEngine.Events.UnityEvent OnMaxValueReached;
        [SerializeField] UnityEngine.Events.UnityEvent OnMinValueReached;
        [SerializeField] UnityEngine.Events.UnityEvent OnMidValueReached;

        #endregion

        #region Public API

        public void GetMinMaxValues()
        {
            maxValue = mySlider.maxValue;
            minValue = mySlider.minValue;
        }

        public void OnValueChanged(float value)
        {
            GetMinMaxValues();

            // Minimum is tested first, so with equal limits only OnMinValueReached fires; with
            // range 0 to 10, 10 raises OnMaxValueReached and 4 OnMidValueReached.
            if (value <= minValue)
            {
                OnMinValueReached?.Invoke();
            }
            else if (value >= maxValue)
            {
                OnMaxValueReached?.Invoke();
            }
            else
            {
                OnMidValueReached?.Invoke();
            }
        }

        #endregion
    }
}
