// Stand-in for the Unity engine: GameObject with components, tags, activity and the Find lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool persistent;
        internal bool activeSelfRaw = true;
        readonly RectTransform _transform;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here, even outside a canvas, whereas Unity gives
            // ordinary objects a plain Transform.
            _transform = new RectTransform();
            _transform.owner = this;
            components.Add(_transform);
            if (!asset)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfRaw; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return activeSelfRaw && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfRaw)
            {
                return;
            }
            // Deactivating an object sends no OnDisable in this stub, unlike Unity.
            activeSelfRaw = value;
            if (value && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = AddComponentRaw(typeof(T));
            Engine.Wake(c);
            return (T)c;
        }

        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T match)
                {
                    return match;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found) where T : class
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        public static GameObject Find(string name)
        {
            // Only the object's own name is compared, so "A/B" matches only an object literally
            // named that, whereas Unity reads it as a hierarchy path.
            return FirstActive(go => go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FirstActive(go => go.tag == tag);
        }

        static GameObject FirstActive(Predicate<GameObject> match)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && match(go) && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
