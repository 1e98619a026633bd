/*
 * Value picks its source on each read: ConstantValue, or the current value of the shared Variable.
 * A reference with UseConstant false therefore follows every later change of that asset.
 */
using System;

namespace CybeVo
{
    /// <summary>
    /// A serialized field that reads either its own constant or a shared variable asset.
    /// </summary>
    [Serializable]
    public class VariableReference<T, TVariable> where TVariable : ScriptableVariable<T>
    {
        public bool UseConstant = true;
        public T ConstantValue;
        public TVariable Variable;

        public T Value
        {
            // When UseConstant is false and Variable is null, reading Value throws
            // NullReferenceException.
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }
    }

    [Serializable]
    public class FloatReference : VariableReference<float, FloatVariable>
    {
    }

    [Serializable]
    public class IntReference : VariableReference<int, IntVariable>
    {
        /// <summary>
        /// This lets an IntReference stand wherever an int is expected, for example in arithmetic.
        /// </summary>
        public static implicit operator int(IntReference reference)
        {
            return reference.Value;
        }
    }

    [Serializable]
    public class StringReference : VariableReference<string, StringVariable>
    {
    }
}
