// Stand-in helper for UnityEngine.Resources (Unity engine): builds a view (prefab) from its JSON file:
// nodes with components (short or full type names), fields (values, paths inside the view, lists),
// UnityEvent persistent calls, embedded "prefab" nodes, and unset serialized Component/GameObject fields
// wired to a new child named after the field. The result is a template (not live).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly ConcurrentDictionary<string, Type> s_Types = new ConcurrentDictionary<string, Type>();

        public static GameObject Load(string file, string name)
        {
            JObject json;
            try { json = JObject.Parse(File.ReadAllText(file)); }
            catch (Exception e) { Debug.LogError($"View {file}: {e.Message}"); return null; }
            GameObject.s_BuildingTemplate++;
            try
            {
                var pending = new List<(GameObject, JObject)>();
                var root = BuildNode(json, null, pending);
                if (json["name"] == null) root.name = name;
                foreach (var (go, node) in pending) ApplyFields(go, node, root, file);
                foreach (var (go, node) in pending) ApplyCalls(go, node, root, file);
                foreach (var (go, node) in pending) AutoWire(go, 0, new HashSet<Type>(), node["fields"] as JObject);
                root.m_Template = true;
                return root;
            }
            finally { GameObject.s_BuildingTemplate--; }
        }

        /// <summary>A component type by full or short name, from every loaded assembly.</summary>
        internal static Type FindType(string name) => s_Types.GetOrAdd(name, n =>
        {
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } }).ToList();
            var t = all.FirstOrDefault(x => x.FullName == n);
            if (t != null) return t;
            var matches = all.Where(x => x.Name == n && !x.IsGenericTypeDefinition).ToList();
            var comps = matches.Where(x => typeof(Object).IsAssignableFrom(x)).ToList();
            if (comps.Count > 0) matches = comps;
            return matches.FirstOrDefault(x => x.Namespace != null && x.Namespace.StartsWith("UnityEngine")) ?? matches.FirstOrDefault();
        });

        static bool IsUiType(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Name == "UIBehaviour" || t.Name == "Canvas" || t.Namespace == "UnityEngine.UI") return true;
            return false;
        }

        static GameObject BuildNode(JObject node, Transform parent, List<(GameObject, JObject)> pending)
        {
            GameObject go;
            var prefab = (string)node["prefab"];
            if (prefab != null)
            {
                var template = Resources.Load<GameObject>(prefab);
                if (template == null) { Debug.LogError($"View: embedded prefab {prefab} not found"); go = new GameObject(Path.GetFileName(prefab)); }
                else { go = Cloner.CloneHierarchy(template, new Dictionary<Object, Object>()); go.name = template.name; }
                if (node["name"] != null) go.name = (string)node["name"];
                if (parent != null) go.transform.SetParentRaw(parent);
            }
            else
            {
                var types = new List<Type>();
                foreach (var c in node["components"] ?? new JArray())
                {
                    var t = FindType((string)c);
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) Debug.LogError($"View: unknown component type {c}");
                    else types.Add(t);
                }
                bool rect = parent is RectTransform || types.Any(t => typeof(RectTransform).IsAssignableFrom(t) || IsUiType(t));
                go = new GameObject((string)node["name"] ?? "GameObject", rect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                if (parent != null) go.transform.SetParentRaw(parent);
                foreach (var t in types)
                    if (!typeof(Transform).IsAssignableFrom(t) && !go.m_Components.Any(c => c.GetType() == t)) go.AddComponent(t);
            }
            if (node["tag"] != null) go.tag = (string)node["tag"];
            if (node["layer"] != null) go.layer = (int)node["layer"];
            foreach (var child in node["children"] ?? new JArray()) BuildNode((JObject)child, go.transform, pending);
            if (node["active"] != null && !(bool)node["active"]) go.SetActive(false);
            pending.Add((go, node));
            return go;
        }

        static FieldInfo FindField(Type t, string name)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, Inst | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>The most derived property of that name (a `new` property hides its base's).</summary>
        static PropertyInfo FindProperty(Type t, string name) => t.GetProperties(Inst).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);

        static void ApplyFields(GameObject go, JObject node, GameObject root, string file)
        {
            if (!(node["fields"] is JObject fields)) return;
            var serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new RefConverter(root) } });
            foreach (var prop in fields.Properties())
            {
                bool done = false;
                foreach (var c in go.m_Components)
                {
                    var f = FindField(c.GetType(), prop.Name);
                    if (f != null)
                    {
                        try { f.SetValue(c, prop.Value.Type == JTokenType.Null ? null : prop.Value.ToObject(f.FieldType, serializer)); }
                        catch (Exception e) { Debug.LogError($"View {Path.GetFileName(file)}: field {go.name}.{prop.Name}: {e.Message}"); }
                        done = true; break;
                    }
                    var p = FindProperty(c.GetType(), prop.Name);
                    if (p != null && p.CanWrite)
                    {
                        try { p.SetValue(c, prop.Value.ToObject(p.PropertyType, serializer)); }
                        catch (Exception e) { Debug.LogError($"View {Path.GetFileName(file)}: property {go.name}.{prop.Name}: {e.Message}"); }
                        done = true; break;
                    }
                }
                if (!done) Debug.LogWarning($"View {Path.GetFileName(file)}: no component on {go.name} has a field {prop.Name}");
            }
        }

        /// <summary>Resolves Object-typed JSON values: a path inside the view for GameObject/Component, a resource path for assets.</summary>
        sealed class RefConverter : JsonConverter
        {
            readonly GameObject m_Root;
            public RefConverter(GameObject root) { m_Root = root; }
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => throw new NotSupportedException();
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                var path = reader.Value?.ToString() ?? "";
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    var tr = path.Length == 0 ? m_Root.transform : m_Root.transform.Find(path);
                    if (tr == null) { Debug.LogWarning($"View {m_Root.name}: no object at path {path}"); return null; }
                    // The path names an object, and the first component of the wanted type on it
                    // is taken. A Unity prefab reference instead points at one particular
                    // component, which matters when an object carries several components of that
                    // type.
                    return t == typeof(GameObject) ? tr.gameObject : (object)tr.GetComponent(t);
                }
                return Resources.Load(path, t);
            }
        }

        /// <summary>
        /// A constant argument for a method that takes a GameObject or a Component is a path inside
        /// the view, as the editor's object arguments are; any other argument stays the JSON value.
        /// </summary>
        static object ObjectArgument(Object target, string method, JToken arg, GameObject root)
        {
            var type = target.GetType().GetMethods(Inst).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == 1)?.GetParameters()[0].ParameterType;
            if (arg.Type != JTokenType.String || type == null || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                return arg;
            var tr = root.transform.Find((string)arg);
            if (tr == null) { Debug.LogWarning($"View {root.name}: no object at path {arg}"); return null; }
            return type == typeof(GameObject) ? tr.gameObject : (object)tr.GetComponent(type);
        }

        static void ApplyCalls(GameObject go, JObject node, GameObject root, string file)
        {
            foreach (var call in node["calls"] ?? new JArray())
            {
                var evName = (string)call["event"];
                UnityEventBase ev = null;
                foreach (var c in go.m_Components)
                {
                    var p = FindProperty(c.GetType(), evName);
                    if (p != null && typeof(UnityEventBase).IsAssignableFrom(p.PropertyType)) { ev = (UnityEventBase)p.GetValue(c); break; }
                    var f = FindField(c.GetType(), evName) ?? FindField(c.GetType(), "m_" + char.ToUpperInvariant(evName[0]) + evName.Substring(1));
                    if (f != null && typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        ev = (UnityEventBase)f.GetValue(c);
                        if (ev == null) f.SetValue(c, ev = (UnityEventBase)Activator.CreateInstance(f.FieldType, true));
                        break;
                    }
                }
                var targetPath = (string)call["target"] ?? "";
                var targetTr = targetPath.Length == 0 ? root.transform : root.transform.Find(targetPath);
                var method = (string)call["method"] ?? "";
                int dot = method.LastIndexOf('.');
                var typeName = dot > 0 ? method.Substring(0, dot) : "GameObject";
                Object target = null;
                if (targetTr != null)
                {
                    if (typeName == "GameObject") target = targetTr.gameObject;
                    else
                    {
                        var t = FindType(typeName);
                        target = t != null ? targetTr.GetComponent(t) : null;
                    }
                }
                if (ev == null || target == null)
                {
                    Debug.LogError($"View {Path.GetFileName(file)}: call {go.name}.{evName} -> {targetPath}:{method} not bound");
                    continue;
                }
                var arg = call["arg"];
                bool hasArg = arg != null && arg.Type != JTokenType.Null;
                ev.AddPersistent(target, method.Substring(dot + 1), hasArg ? ObjectArgument(target, method.Substring(dot + 1), arg, root) : null, hasArg);
            }
        }

        /// <summary>Fills unset serialized fields as Unity's serializer would: Component/GameObject refs get a new
        /// child named after the field (one that the view sets to null stays so); lists, arrays, strings, UnityEvents
        /// and serializable classes are never null.</summary>
        static void AutoWire(GameObject go, int depth, HashSet<Type> chain, JObject fields = null)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Transform) continue;
                for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) continue;
                    foreach (var f in t.GetFields(Inst | BindingFlags.DeclaredOnly))
                    {
                        if (!Cloner.IsSerialized(f) || fields?[f.Name]?.Type == JTokenType.Null) continue;
                        var ft = f.FieldType;
                        var v = f.GetValue(c);
                        if (typeof(Object).IsAssignableFrom(ft))
                        {
                            if (Object.IsAlive(v as Object) || depth >= 3 || chain.Contains(ft)) continue;
                            if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) continue;
                            // Unity's serializer leaves an unassigned GameObject or Component
                            // field null. This stub instead creates a child GameObject named after
                            // the field, adds the field's type to it and stores that in the field.
                            // It recurses into the child up to depth 3 and skips any type already
                            // in the chain.
                            var child = new GameObject(f.Name, go.transform is RectTransform || IsUiType(ft) ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                            child.transform.SetParentRaw(go.transform);
                            object value = child;
                            if (ft != typeof(GameObject)) value = child.GetComponent(ft) ?? child.AddComponent(ft);
                            f.SetValue(c, value);
                            var sub = new HashSet<Type>(chain) { c.GetType() };
                            AutoWire(child, depth + 1, sub);
                        }
                        else if (v == null)
                        {
                            if (ft == typeof(string)) f.SetValue(c, "");
                            else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || typeof(UnityEventBase).IsAssignableFrom(ft) ||
                                     ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && !(ft.Namespace ?? "").StartsWith("System"))
                                f.SetValue(c, Activator.CreateInstance(ft));
                        }
                    }
                }
            }
        }
    }
}
