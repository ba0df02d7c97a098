// Stand-in for the Unity engine's Resources: loads from the Resources folder beside the running
// assembly a GameObject from path.json (a prefab asset, outside the scene) or a Sprite from
// path.png, named after the file; null when there is no such file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// Every call reads the file again and builds a new object, so two loads of one path give
        /// two different objects, unlike Unity, which returns the already loaded asset for the same
        /// path.
        /// </summary>
        static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".json"))
            {
                List<Action<GameObject>> links = new List<Action<GameObject>>();
                GameObject prefab = Read(JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement, null, links);
                foreach (Action<GameObject> link in links) link(prefab);
                return prefab;
            }
            if (type.IsAssignableFrom(typeof(Sprite)) && File.Exists(file + ".png"))
                return new Sprite { name = Path.GetFileName(path) };
            return null;
        }

        static GameObject Read(JsonElement json, Transform parent, List<Action<GameObject>> links)
        {
            GameObject go = new GameObject(json.GetProperty("name").GetString(), false);
            go.transform.SetParent(parent);
            JsonElement value;
            if (json.TryGetProperty("layer", out value)) go.layer = value.GetInt32();
            if (json.TryGetProperty("active", out value)) go.SetActive(value.GetBoolean());
            if (json.TryGetProperty("position", out value)) go.transform.localPosition = ReadVector(value, 0f);
            if (json.TryGetProperty("scale", out value)) go.transform.localScale = ReadVector(value, 1f);
            if (json.TryGetProperty("components", out value))
                foreach (JsonElement c in value.EnumerateArray())
                {
                    Component component = go.AddComponent(FindType(c.GetProperty("type").GetString()));
                    foreach (JsonProperty p in c.EnumerateObject())
                        if (p.Name != "type") SetField(component, component.GetType().GetField(p.Name), p.Value, links);
                }
            if (json.TryGetProperty("children", out value))
                foreach (JsonElement child in value.EnumerateArray()) Read(child, go.transform, links);
            return go;
        }

        // A field that holds a GameObject or a component takes the path of an object in the same
        // prefab ("" is the root), resolved once the whole prefab is read.
        static void SetField(Component component, FieldInfo field, JsonElement value, List<Action<GameObject>> links)
        {
            Type type = field.FieldType;
            if (typeof(Object).IsAssignableFrom(type))
                links.Add(root =>
                {
                    Transform target = root.transform;
                    foreach (string part in value.GetString().Split('/', StringSplitOptions.RemoveEmptyEntries)) target = target.Find(part);
                    field.SetValue(component, type == typeof(GameObject) ? target.gameObject : (object)target.gameObject.GetComponent(type));
                });
            else if (type == typeof(Vector2)) field.SetValue(component, (Vector2)ReadVector(value, 0f));
            else if (type == typeof(Vector3)) field.SetValue(component, ReadVector(value, 0f));
            else if (type == typeof(Color)) field.SetValue(component, new Color(Number(value, "r", 0f), Number(value, "g", 0f), Number(value, "b", 0f), Number(value, "a", 1f)));
            else if (type.IsEnum) field.SetValue(component, Enum.Parse(type, value.GetString()));
            else if (type == typeof(string)) field.SetValue(component, value.GetString());
            else if (type == typeof(bool)) field.SetValue(component, value.GetBoolean());
            else field.SetValue(component, Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture));
        }

        static Vector3 ReadVector(JsonElement json, float missing)
        {
            return new Vector3(Number(json, "x", missing), Number(json, "y", missing), Number(json, "z", missing));
        }

        static float Number(JsonElement json, string key, float missing)
        {
            JsonElement value;
            return json.TryGetProperty(key, out value) ? value.GetSingle() : missing;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type FindType(string typeName)
        {
            Type found;
            if (types.TryGetValue(typeName, out found)) return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = assembly.GetType(typeName) ?? assembly.GetType("UnityEngine." + typeName);
                if (found != null && typeof(Component).IsAssignableFrom(found)) return types[typeName] = found;
            }
            throw new ArgumentException("No component type " + typeName);
        }
    }
}
