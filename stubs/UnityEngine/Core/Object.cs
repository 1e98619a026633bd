// Stand-in for Unity's UnityEngine.Object: identity, destroyed-equals-null, Instantiate, Destroy (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIns;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool awoken;
        [NonSerialized] private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal Object()
        {
            Host.live.Add(this);
        }

        public int GetInstanceID()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        #region Null semantics

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && ReferenceEquals(o, null))
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        #endregion

        #region Messages

        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string message)
        {
            MethodInfo found;
            if (messageCache.TryGetValue((type, message), out found))
                return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && !m.IsGenericMethod);
                if (found != null)
                    break;
            }
            messageCache[(type, message)] = found;
            return found;
        }

        /// <summary>Calls a Unity message by name; an exception is logged and the frame goes on, as in Unity.</summary>
        internal object SendMessageNow(string message, params object[] args)
        {
            MethodInfo method = FindMessage(GetType(), message);
            if (method == null || destroyed)
                return null;
            try
            {
                return method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(e.InnerException, this, message);
                return null;
            }
        }

        #endregion

        #region Instantiate and Destroy

        public static T Instantiate<T>(T original) where T : Object
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject ? original as GameObject : (original as Component).gameObject;
            Dictionary<object, object> map = Serialization.CloneHierarchy(source);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (obj && !Host.destroyQueue.Contains(obj))
                Host.destroyQueue.Add(obj);
        }

        internal virtual void DestroyNow()
        {
            if (awoken)
            {
                SendMessageNow("OnDisable");
                SendMessageNow("OnDestroy");
            }
            destroyed = true;
            Host.live.Remove(this);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null)
                go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>Ends every scene object not kept by DontDestroyOnLoad, as a Single scene load does.</summary>
        internal static void DestroyAllNotKept()
        {
            foreach (GameObject go in AllLive<GameObject>())
            {
                if (go.transform.parent == null && !go.keptOnLoad)
                    go.DestroyNow();
            }
        }

        #endregion

        #region Finding

        /// <summary>Every live scene component or GameObject, active or not, and every live asset of type T.</summary>
        internal static List<T> AllLive<T>()
        {
            return Host.live.OfType<T>().Where(o =>
            {
                Object obj = o as Object;
                GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
                return !obj.destroyed && (go == null || !go.IsPrefab);
            }).ToList();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return AllLive<T>().Where(o =>
            {
                GameObject go = o is Component ? ((Component)(Object)o).gameObject : o as GameObject;
                return go == null || go.activeInHierarchy;
            }).ToArray();
        }

        #endregion
    }
}
