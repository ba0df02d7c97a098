// Stand-in for the Unity engine's Object: a destroyed object counts as null, Destroy waits for the
// end of the frame, and Instantiate copies a GameObject with the fields that Unity saves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        /// <summary>
        /// Plain reference equality: a destroyed object is not Equals to null here, unlike Unity,
        /// whose Equals applies the same destroyed-counts-as-null rule as ==.
        /// </summary>
        public override bool Equals(object other) { return base.Equals(other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Engine.pendingDestroys.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!(obj is null)) obj.DestroyNow();
        }

        internal virtual void DestroyNow() { destroyed = true; }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.scene.ToArray())
                if (includeInactive || go.activeInHierarchy)
                    found.AddRange(go.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>
        /// The original is cast to GameObject, so passing a component throws InvalidCastException
        /// here, unlike Unity, which clones that component's GameObject and returns the copied
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CloneTree((GameObject)(Object)original, null, copies);
            copy.name += "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopySavedFields(pair.Key, pair.Value, copies);
            copy.EnterScene();
            return (T)(Object)copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name, false) { layer = original.layer, tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component c in original.components)
                if (!(c is Transform))
                    copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, copy.transform, copies);
            return copy;
        }

        // Unity saves public fields of numbers, strings, enums, vectors, colours and object
        // references, and arrays and lists of those; references into the copy point at the copies.
        static void CopySavedFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            // Only public fields are copied; private fields marked SerializeField keep their
            // defaults in the copy, unlike Unity, which saves and copies them as well.
            foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                object value = field.GetValue(from);
                if (IsSaved(type))
                {
                    field.SetValue(to, Remap(value, copies));
                }
                else if (type.IsArray && IsSaved(type.GetElementType()) && value != null)
                {
                    Array array = (Array)value, copy = Array.CreateInstance(type.GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), copies), i);
                    field.SetValue(to, copy);
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsSaved(type.GetGenericArguments()[0]) && value != null)
                {
                    IList copy = (IList)Activator.CreateInstance(type);
                    foreach (object item in (IList)value) copy.Add(Remap(item, copies));
                    field.SetValue(to, copy);
                }
            }
        }

        static bool IsSaved(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector2)
                || type == typeof(Vector3) || type == typeof(Color) || typeof(Object).IsAssignableFrom(type);
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            Object copy;
            return value is Object obj && copies.TryGetValue(obj, out copy) ? copy : value;
        }
    }
}
