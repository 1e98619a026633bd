namespace CybeVo
{
    public class IntVariable : ScriptableVariable<int>
    {
        /// <summary>
        /// Adds the amount (negative to subtract), then raises OnValueChanged.
        /// </summary>
        public void AddValueWithNotification(int amount)
        {
            value += amount;
            RaiseValueChanged();
        }
    }
}
