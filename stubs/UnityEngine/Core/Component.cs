// Stand-in for Unity's Component, Behaviour, MonoBehaviour and ScriptableObject (the engine is not available here).
using System;
using System.Collections;
using System.Linq;
using StandIns;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        /// <summary>Its GameObject became active in the hierarchy: Awake once, then OnEnable when enabled.</summary>
        internal virtual void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                SendMessageNow("Awake");
            }
        }

        internal virtual void Deactivate()
        {
        }

        internal void DestroyComponent()
        {
            if (awoken)
                SendMessageNow("OnDestroy");
            destroyed = true;
            Host.live.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool isEnabled = true;
        [NonSerialized] internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (owner.activeInHierarchy && awoken)
                {
                    if (value)
                        Enable();
                    else
                        SendMessageNow("OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && !destroyed && owner.activeInHierarchy; }
        }

        internal override void Activate()
        {
            base.Activate();
            if (isEnabled && !destroyed && owner.activeInHierarchy)
                Enable();
        }

        private void Enable()
        {
            SendMessageNow("OnEnable");
            if (!started && !Host.pendingStart.Contains(this))
                Host.pendingStart.Add(this);
        }

        internal override void Deactivate()
        {
            if (isEnabled && awoken)
                SendMessageNow("OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Host.coroutines.Where(c => c.owner == this).ToList())
                coroutine.Stop();
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            StopAllCoroutines();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject asset = Create(type);
            asset.Load();
            return asset;
        }

        internal static ScriptableObject Create(Type type)
        {
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = type.Name;
            Serialization.FillDefaults(asset);
            return asset;
        }

        /// <summary>The asset is loaded: Awake, then OnEnable.</summary>
        internal void Load()
        {
            awoken = true;
            SendMessageNow("Awake");
            SendMessageNow("OnEnable");
        }
    }
}
