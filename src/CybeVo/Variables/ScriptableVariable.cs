using System;
using UnityEngine;

namespace CybeVo
{
    /// <summary>
    /// A value kept in a shared asset, so scenes and components can read and watch it.
    /// </summary>
    public abstract class ScriptableVariable<T> : ScriptableObject
    {
        [SerializeField]
        protected T value;

        public event Action<T> OnValueChanged;

        public T Value
        {
            get { return value; }
        }

        /// <summary>
        /// Sets the value without telling any listener.
        /// </summary>
        public void SetValue(T newValue)
        {
            value = newValue;
        }

        /// <summary>
        /// Sets the value and always raises OnValueChanged, even when the value is unchanged.
        /// </summary>
        public void SetValueWithNotification(T newValue)
        {
            value = newValue;
            RaiseValueChanged();
        }

        protected void RaiseValueChanged()
        {
            if (OnValueChanged != null)
                OnValueChanged.Invoke(value);
        }
    }
}
