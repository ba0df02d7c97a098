// Stand-in for the Unity engine's GameObject: a named object in the scene (or a prefab asset
// outside it) with its Transform, its components, its children and its active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            if (inScene) EnterScene();
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { activeSelf = value; }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (inScene && activeInHierarchy) Engine.Call(component, "Awake");
            return component;
        }

        internal Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        // The object first, then its children depth-first in order; inactive children are left out.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public T GetComponentInParent<T>() where T : Component
        {
            T found = GetComponent<T>();
            return found != null || transform.parent is null ? found : transform.parent.GetComponentInParent<T>();
        }

        // Calls the method, private too, on each behaviour of the object.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
        }

        internal void EnterScene()
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree);
            foreach (GameObject go in tree)
            {
                go.inScene = true;
                Engine.scene.Add(go);
            }
            foreach (GameObject go in tree)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Engine.Call(c, "Awake");
        }

        void CollectTree(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in transform.children) child.gameObject.CollectTree(tree);
        }

        // Children first, then the behaviours get OnDestroy; the object leaves its parent and the scene.
        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) c.DestroyNow();
            transform.SetParent(null);
            Engine.scene.Remove(this);
            destroyed = true;
        }
    }
}
