/*
 * An abstract base that makes subclasses implement both of Unity's serialization callbacks
 * themselves.
 */
namespace CybeVo.Utilities
{
	public abstract class Data : UnityEngine.ISerializationCallbackReceiver
	{
		#region ISerializationCallbackReceiver METHODS

		public abstract void OnBeforeSerialize();
		public abstract void OnAfterDeserialize();

		#endregion // ISerializationCallbackReceiver METHODS
	}
}
