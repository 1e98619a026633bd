namespace CybeVo
{
    public class FloatVariable : ScriptableVariable<float>
    {
        /// <summary>
        /// Adds the amount (negative to subtract), then raises OnValueChanged.
        /// </summary>
        public void AddValueWithNotification(float amount)
        {
            value += amount;
            RaiseValueChanged();
        }
    }
}
