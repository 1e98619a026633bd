// Stand-in for NodeCanvas.Framework (the NodeCanvas graph engine is not available here): Blackboard, BBParameter, ActionTask.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace NodeCanvas.Framework
{
    // Named variables; SetValue creates a variable that is not there yet.
    public class Blackboard : MonoBehaviour
    {
        private readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public void SetValue(string varName, object value)
        {
            variables[varName] = value;
        }

        // The variable's value as T (converted when it holds another convertible type); default when absent.
        public T GetValue<T>(string varName)
        {
            object value;
            if (varName == null || !variables.TryGetValue(varName, out value) || value == null)
            {
                return default(T);
            }
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public abstract class BBParameter
    {
        // The blackboard variable it is linked to; empty keeps its own value.
        public string name = "";

        [NonSerialized] internal Blackboard bb;

        public bool isLinked
        {
            get { return bb != null && !string.IsNullOrEmpty(name); }
        }
    }

    [Serializable]
    public class BBParameter<T> : BBParameter
    {
        [SerializeField] private T ownValue;

        // Linked: reads and writes the blackboard variable; unlinked: its own value.
        public T value
        {
            get { return isLinked ? bb.GetValue<T>(name) : ownValue; }
            set
            {
                if (isLinked)
                {
                    bb.SetValue(name, value);
                }
                else
                {
                    ownValue = value;
                }
            }
        }
    }

    public abstract class ActionTask
    {
        public bool isRunning { get; private set; }
        // The success it last ended with; null before it ends.
        public bool? lastResult { get; private set; }

        // An action that does not end here keeps running until EndAction is called.
        protected virtual void OnExecute()
        {
        }

        public void EndAction(bool success)
        {
            if (!isRunning)
            {
                return;
            }
            isRunning = false;
            lastResult = success;
        }

        internal void Execute()
        {
            lastResult = null;
            isRunning = true;
            OnExecute();
        }
    }
}
