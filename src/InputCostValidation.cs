using UnityEngine;
using CybeVo;

namespace CryptoKing
{
	/// <summary>
	/// Clamps a typed cost to the range MinCost to MaxCost and reports it as a fraction of MaxCost.
	/// </summary>
	public class InputCostValidation : MonoBehaviour
	{
		[SerializeField]
		private FloatVariable currentCost;

		[Header("Reference Variables")]
		[SerializeField]
		private FloatReference MaxCost;
		[SerializeField]
		private FloatReference MinCost;

		[Header("Events")]
		[SerializeField]
		private UnityEventWithFloatParams OnCostUpdated;


		/// <summary>
		/// Empty or non-numeric text counts as 0, and so is raised to MinCost.
		/// </summary>
		public void ValidateInputCost(string inputCost)
		{
			float cost;
			float.TryParse(inputCost, out cost);
			ValidateInputCost(cost);
		}

		/// <summary>
		/// Example: with MinCost 10 and MaxCost 500, an input of 1000 clamps to 500 and sends 1.
		/// </summary>
		public void ValidateInputCost(float inputCost)
		{
			float currentValue = 0;

			//Assign Input Value
			if (inputCost > MaxCost.Value)
				currentValue = MaxCost.Value;
			else if (inputCost < MinCost.Value)
				currentValue = MinCost.Value;
			else
				currentValue = inputCost;
			

			//Normalize to max cost
			currentValue /= MaxCost.Value;

			//Invoke OnCostUpdated Event
			if (OnCostUpdated != null)
				OnCostUpdated.Invoke(currentValue);
		}
	}
}
