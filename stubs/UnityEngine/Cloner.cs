// Stands in for the Unity engine (no Unity here): Instantiate as a deep copy of an object tree and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Place(Object clone, Vector3 position, Quaternion rotation)
        {
            Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Type t = original.GetType();
                Object copy;
                if (original is Material mat) copy = new Material(mat);
                else
                {
                    copy = (Object)New(t);
                    CopyFields(original, copy, typeof(Object), new Dictionary<object, object>(ReferenceEqualityComparer.Instance), t.Assembly == typeof(Object).Assembly);
                }
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(srcGo, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, StopType(sc.GetType()), map, sc.GetType().Assembly == typeof(Object).Assembly);
            root.name = srcGo.name + "(Clone)";
            Transform rt = root.transform, st = srcGo.transform;
            rt.localPosition = st.localPosition; rt.localRotation = st.localRotation; rt.localScale = st.localScale;
            if (parent != null)
            {
                if (worldPositionStays) { rt.SetParent(parent, false); rt.position = st.position; rt.rotation = st.rotation; }
                else rt.SetParent(parent, false);
            }
            if (root.activeInHierarchy) root.HierarchyActiveChanged(true);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.SetActiveQuiet(src.activeSelf);
            dst.tag = src.tag; dst.layer = src.layer;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)New(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[c] = dst.AddCloned(n);
            }
            foreach (Transform ch in src.transform.children)
            {
                Transform ct = CopyTree(ch.gameObject, map).transform;
                ct.SetParent(dst.transform, false);
                ct.localPosition = ch.localPosition; ct.localRotation = ch.localRotation; ct.localScale = ch.localScale;
            }
            return dst;
        }

        static Type StopType(Type t)
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(t)) return typeof(MonoBehaviour);
            if (typeof(Behaviour).IsAssignableFrom(t)) return typeof(Behaviour);
            return typeof(Component);
        }

        // Built by its own constructor, or left uninitialised when it has none without arguments.
        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // The engine's own types copy every field (containers and plain objects copied, not shared);
        // the project's types copy what Unity serializes: public and [SerializeField] fields.
        static bool Serialized(FieldInfo f, bool allFields)
        {
            if (f.IsStatic || f.IsLiteral) return false;
            if (allFields) return true;
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map, bool allFields)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, allFields)) continue;
                    object v = f.GetValue(src);
                    if (TryCopy(v, f.FieldType, map, allFields, out object nv)) f.SetValue(dst, nv);
                }
        }

        static bool TryCopy(object v, Type declared, Dictionary<object, object> map, bool allFields, out object result)
        {
            result = v;
            // A null field of a [Serializable] class stays null in the clone; Unity's serializer
            // gives such fields a new default instance.
            if (v == null || v is string || declared.IsValueType || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object n)) result = n; return true; }
            if (v is Delegate) return allFields;
            if (allFields)
            {
                if (v is IDictionary dict)
                {
                    object cmp = v.GetType().GetProperty("Comparer")?.GetValue(v);
                    var nd = (IDictionary)(cmp != null ? Activator.CreateInstance(v.GetType(), cmp) : Activator.CreateInstance(v.GetType()));
                    foreach (DictionaryEntry e in dict) { TryCopy(e.Value, typeof(object), map, true, out object nv); nd[e.Key] = nv; }
                    result = nd; return true;
                }
                if (!(v is Array) && !(v is IList) && v.GetType().Assembly != typeof(Object).Assembly) return true;
            }
            if (v is Array arr)
            {
                Type et = arr.GetType().GetElementType();
                if (arr.Rank != 1) return false;
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) { if (!TryCopy(arr.GetValue(i), et, map, allFields, out object e)) return false; na.SetValue(e, i); }
                result = na; return true;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) { if (!TryCopy(e, et, map, allFields, out object ne)) return false; nl.Add(ne); }
                result = nl; return true;
            }
            if (allFields || vt.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable))
            {
                // Two fields pointing at one [Serializable] object still share a single copy in
                // the clone; Unity serializes such objects by value, giving each field its own
                // copy.
                if (map.TryGetValue(v, out object done)) { result = done; return true; }
                object copy = allFields ? RuntimeHelpers.GetUninitializedObject(vt) : New(vt);
                map[v] = copy;
                CopyFields(v, copy, typeof(object), map, allFields);
                result = copy; return true;
            }
            return false;
        }
    }
}
