/*
 * Wraps a Slider so events and other code can read, set or clear its value, copy it into a shared
 * FloatVariable with notification, and apply minimum and maximum limits taken from FloatReference
 * fields or passed in directly.
 */
using UnityEngine;
using UnityEngine.UI;
using CybeVo;

namespace CryptoKing
{
    [RequireComponent(typeof(Slider))]
    public class UISliderModifier : MonoBehaviour
    {
        #region Inspector Variables

        [SerializeField] Slider mySlider;
        [SerializeField] FloatVariable currentValue;



        [Header("Variable References")]
        [SerializeField] FloatReference maxValue;
        [SerializeField] FloatReference minValue;

		#endregion


		#region Unity Callbacks

		/// <summary>
		/// Reset runs in the editor when the component is added or reset, filling mySlider from the
		/// required Slider on this object.
		/// </summary>
		void Reset()
        {
            this.mySlider = GetComponent<Slider>();
        }
        
		#endregion

		#region Own API

		public float GetCurrentValue()
		{
			return mySlider.value;
		}

        public void SetCurrentValueVariable()
        {
			this.currentValue.SetValueWithNotification(GetCurrentValue());
        }

		public void SetCurrentValue(float value)
		{
			mySlider.value = value;
		}

		public void SetMaxValue()
        {
			SetMaxValue(this.maxValue.Value);
        }

		public void SetMaxValue(float maxValue)
		{
			mySlider.maxValue = maxValue;
		}

		public void SetMinValue()
		{
			SetMinValue(this.minValue.Value);
        }

		public void SetMinValue(float minValue)
		{
			mySlider.minValue = minValue;
		}

		public void ClearSliderValues()
        {
            mySlider.value = 0;
        }
        
        #endregion
    }
}
