// Stand-in for Unity's engine (Resources, the prefab files, Instantiate's copy), for the headless build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A GameObject is read from &lt;dataPath&gt;/Resources/&lt;path&gt;.json once and kept as an inactive
    /// template outside the scene; any other asset is a blank placeholder named after its path.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject prefab = Load<GameObject>(path);
                return prefab == null ? null : prefab.GetComponent(systemTypeInstance);
            }
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset))
                return asset;
            if (systemTypeInstance != typeof(GameObject))
            {
                // Any path yields an asset of the asked type, cached per type and path, whereas
                // Unity gives null when no asset lies at that path; a type with no public
                // parameterless constructor makes this throw.
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = path;
                return loaded[key] = asset;
            }
            string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                // Unity's Resources.Load returns null for a missing asset without logging
                // anything.
                Debug.LogError("Resources.Load: no prefab " + file);
                return null;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                List<KeyValuePair<GameObject, JsonElement>> built = new List<KeyValuePair<GameObject, JsonElement>>();
                GameObject root = Prefabs.Build(doc.RootElement, Path.GetFileName(path), null, built);
                loaded[key] = root; // before binding, so a prefab may name itself
                foreach (KeyValuePair<GameObject, JsonElement> pair in built)
                    Prefabs.Bind(pair.Key, pair.Value, path);
                return root;
            }
        }
    }

    /// <summary>The prefab file format (see PLAN.md) and the copy Instantiate makes.</summary>
    static class Prefabs
    {
        const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(JsonElement e, string name, Transform parent, List<KeyValuePair<GameObject, JsonElement>> built)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : name, false);
            if (parent != null)
                go.transform.Move(parent, false);
            if (e.TryGetProperty("tag", out v))
                go.tag = v.GetString();
            if (e.TryGetProperty("active", out v))
                go.active = v.GetBoolean();
            if (e.TryGetProperty("position", out v))
                go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3));
            if (e.TryGetProperty("scale", out v))
                go.transform.localScale = (Vector3)Convert(v, typeof(Vector3));
            if (e.TryGetProperty("components", out v))
            {
                List<string> names = v.EnumerateArray().Select(c => c.GetString()).ToList();
                if (names.Contains("Button") && !names.Contains("Image"))
                    names.Insert(names.IndexOf("Button"), "Image");
                foreach (string n in names)
                {
                    Type t = FindType(n);
                    if (t == null)
                        Debug.LogError("prefab: no component type " + n);
                    else
                        go.Attach(t);
                }
            }
            built.Add(new KeyValuePair<GameObject, JsonElement>(go, e));
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement child in v.EnumerateArray())
                    Build(child, "GameObject", go.transform, built);
            }
            return go;
        }

        /// <summary>Sets "fields", then binds unset object fields to the descendant of the same name.</summary>
        internal static void Bind(GameObject go, JsonElement e, string path)
        {
            HashSet<string> set = new HashSet<string>();
            JsonElement v;
            if (e.TryGetProperty("fields", out v))
            {
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    set.Add(p.Name);
                    bool found = false;
                    foreach (Component c in go.components.Where(c => !(c is Transform)))
                    {
                        MemberInfo m = Member(c.GetType(), p.Name);
                        if (m != null)
                        {
                            SetValue(m, c, Convert(p.Value, m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType));
                            found = true;
                        }
                    }
                    if (!found)
                        Debug.LogWarning("prefab " + path + ": no member " + p.Name + " on " + go.name);
                }
            }
            foreach (Component c in go.components)
            {
                foreach (FieldInfo f in Fields(c.GetType()).Where(f => !set.Contains(f.Name)))
                {
                    Type t = f.FieldType;
                    if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && t != typeof(List<GameObject>) && t != typeof(List<Transform>))
                        continue;
                    // Unity keeps such references in the prefab itself; here a GameObject,
                    // Component or list field not named in "fields" is linked to the first
                    // descendant, breadth first from the children, whose name equals the field's,
                    // so renaming either one drops the link.
                    GameObject d = Descendant(go, f.Name);
                    if (d == null)
                        continue;
                    object value = t == typeof(GameObject) ? d
                        : t == typeof(List<GameObject>) ? d.transform.children.Select(x => x.gameObject).ToList()
                        : t == typeof(List<Transform>) ? d.transform.children.ToList()
                        : t == typeof(RectTransform) ? d.Attach(t)
                        : (object)d.GetComponent(t);
                    if (value != null)
                        f.SetValue(c, value);
                }
            }
        }

        static GameObject Descendant(GameObject go, string name)
        {
            Queue<Transform> queue = new Queue<Transform>(go.transform.children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.name == name)
                    return t.gameObject;
                foreach (Transform c in t.children)
                    queue.Enqueue(c);
            }
            return null;
        }

        /// <summary>Component types by class name, from the stand-in and every assembly using it.</summary>
        static Type FindType(string name)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
            {
                Assembly stubs = typeof(Component).Assembly;
                List<Type> all = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))
                    .SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
                type = types[name] = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name);
            }
            return type;
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], including inherited ones.</summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
                        yield return f;
                }
            }
        }

        /// <summary>A serialized field or a public settable property (not Object's or Component's own).</summary>
        static MemberInfo Member(Type type, string name)
        {
            FieldInfo f = Fields(type).FirstOrDefault(x => x.Name == name);
            if (f != null)
                return f;
            PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            return p != null && p.GetSetMethod() != null && p.DeclaringType != typeof(Object) && p.DeclaringType != typeof(Component) ? p : null;
        }

        static void SetValue(MemberInfo m, object target, object value)
        {
            if (m is FieldInfo)
                ((FieldInfo)m).SetValue(target, value);
            else
                ((PropertyInfo)m).SetValue(target, value);
        }

        static object Convert(JsonElement v, Type t)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Number:
                    return t.IsEnum ? Enum.ToObject(t, v.GetInt32()) : System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return v.GetBoolean();
                case JsonValueKind.String:
                    return typeof(Object).IsAssignableFrom(t) ? Resources.Load(v.GetString(), t) : t.IsEnum ? Enum.Parse(t, v.GetString()) : (object)v.GetString();
                case JsonValueKind.Array:
                    float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                    if (t == typeof(Vector3))
                        return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
                    if (t == typeof(Vector2))
                        return new Vector2(n[0], n[1]);
                    return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
                case JsonValueKind.Object:
                    object o = Activator.CreateInstance(t, true);
                    foreach (JsonProperty p in v.EnumerateObject())
                    {
                        MemberInfo m = Member(t, p.Name);
                        if (m != null)
                            SetValue(m, o, Convert(p.Value, m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType));
                    }
                    return o;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Instantiate: a fresh copy of the original's object tree (components, serialized values,
        /// references into the tree re-bound to the copy), named &lt;name&gt;(Clone), then woken.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject or a Component can be copied: any other Object, such as a loaded
            // placeholder asset, fails the cast and throws, while Unity's Instantiate clones such
            // assets as well.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source.transform, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyMembers(pair.Key, pair.Value, map);
            }
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                Transform from = pair.Key as Transform, to = pair.Value as Transform;
                if (from != null) // last, as a copied Rigidbody2D.position moves its object
                {
                    to.localPosition = from.localPosition;
                    to.localRotation = from.localRotation;
                    to.localScale = from.localScale;
                }
            }
            Transform t = copy.transform;
            t.Move(parent, false);
            if (place)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent == null)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            Host.Wake(copy);
            return map[original] as Object;
        }

        static GameObject CopyTree(Transform src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, true) { tag = src.gameObject.tag, active = src.gameObject.active };
            map[src.gameObject] = go;
            if (src is RectTransform)
                go.Attach(typeof(RectTransform));
            map[src] = go.transform;
            if (parent != null)
                go.transform.Move(parent, false);
            foreach (Component c in src.gameObject.components.Where(c => !(c is Transform)))
                map[c] = go.Attach(c.GetType());
            foreach (Transform child in src.children)
                CopyTree(child, go.transform, map);
            return go;
        }

        /// <summary>
        /// Serialized fields, plus the stand-in's own public settable properties holding plain
        /// values, loaded assets or references into the tree (a material made per object stays its own).
        /// </summary>
        static void CopyMembers(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t.Assembly != typeof(Object).Assembly)
                    continue;
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                {
                    object v = p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 ? p.GetValue(src) : null;
                    if (v != null && (v.GetType().IsValueType || v is string || map.ContainsKey(v) || Resources.loaded.ContainsValue(v as Object)))
                        p.SetValue(dst, CopyValue(v, map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            object mapped;
            if (v == null || v.GetType().IsValueType || v is string)
                return v;
            if (v is Object)
                return map.TryGetValue(v, out mapped) ? mapped : v;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++)
                    a.SetValue(CopyValue(a.GetValue(i), map), i);
                return a;
            }
            object copy = Activator.CreateInstance(v.GetType(), true);
            if (v is IList)
            {
                foreach (object x in (IList)v)
                    ((IList)copy).Add(CopyValue(x, map));
            }
            else
                CopyMembers(v, copy, map);
            return copy;
        }

        /// <summary>Types Unity serializes; others (dictionaries, delegates, plain classes) are not copied.</summary>
        static bool Serializable(Type t)
        {
            // A list or array of lists, such as List<List<int>> or List<int[]>, passes this test
            // and is copied, though Unity's serializer does not keep nested containers.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Assembly == typeof(Object).Assembly))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }
    }
}
