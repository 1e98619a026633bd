// Stand-in for Unity's GameObject: components, active state and the messages that follow it (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIns;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keptOnLoad;
        /// <summary>A prefab asset: never woken, only instantiated.</summary>
        [NonSerialized] internal bool isPrefabAsset;
        [NonSerialized] private bool active = true;
        [NonSerialized] private string objectTag = "Untagged";

        internal GameObject(string name, bool active, params Type[] components)
        {
            this.name = name;
            this.active = active;
            bool rect = components.Contains(typeof(RectTransform));
            Transform t = rect ? new RectTransform() : new Transform();
            t.owner = this;
            this.components.Add(t);
            foreach (Type type in components)
            {
                if (type != typeof(Transform) && type != typeof(RectTransform))
                    AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public string tag
        {
            get { return objectTag; }
            set { objectTag = value; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool IsPrefab
        {
            get { return transform.root.gameObject.isPrefabAsset; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && !isPrefabAsset && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            ChangeHierarchy(this, () => active = value);
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            Serialization.FillDefaults(component);
            components.Add(component);
            if (activeInHierarchy)
                component.Activate();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in transform.Subtree())
            {
                if (includeInactive || go.activeInHierarchy || go == this)
                    found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }

        #endregion

        #region Activation

        /// <summary>
        /// Applies a change to the hierarchy (activation or parenting) and sends Awake, OnEnable and OnDisable to every
        /// object whose active-in-hierarchy state it changed, parents before children.
        /// </summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> subtree = root.transform.Subtree().ToList();
            bool[] before = subtree.Select(go => go.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                bool now = go.activeInHierarchy;
                if (now == before[i] || go.destroyed)
                    continue;
                foreach (Component component in go.components.ToArray())
                {
                    if (now)
                        component.Activate();
                    else
                        component.Deactivate();
                }
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            foreach (Component component in components.ToArray())
            {
                if (wasActive)
                    component.Deactivate();
                component.DestroyComponent();
            }
            if (transform.parent != null)
                transform.parent.children.Remove(transform);
            destroyed = true;
            Host.live.Remove(this);
        }

        #endregion
    }
}
