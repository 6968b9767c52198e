// Stands in for Unity's Instantiate serialization: deep-clones a hierarchy, copying serialized fields and remapping internal references.
#pragma warning disable SYSLIB0050 // Unity's serializer rules use the [Serializable] and [NonSerialized] flags
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject g ? g : (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)Create(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = Tree(src, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
            root.name = src.name + "(Clone)";
            if (parent != null)
            {
                Engine.deferDepth++;
                try { root.transform.SetParent(parent, worldStays); } finally { Engine.deferDepth--; }
            }
            Engine.Refresh(root);
            return map[original];
        }

        static GameObject Tree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            dst.layer = src.layer;
            dst.tag = src.tag;
            if (!src.activeSelf) { Engine.deferDepth++; try { dst.SetActive(false); } finally { Engine.deferDepth--; } }
            map[src] = dst;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                Component d = c is Transform ? dst.transform : (Component)Create(c.GetType());
                if (!(c is Transform)) dst.Attach(d);
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cd = Tree(ch.gameObject, map, pairs);
                cd.transform.parentT = dst.transform;
                dst.transform.children.Add(cd.transform);
            }
            return dst;
        }

        static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Public and [SerializeField] instance fields, base classes included, that Unity would serialize.
        static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] r)) return r;
            List<FieldInfo> l = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(Object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        l.Add(f);
            return fields[type] = l.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return Custom(t) || (t.IsValueType && t.Assembly == typeof(Vector3).Assembly);
        }

        static bool Custom(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !t.IsPrimitive && !t.IsEnum;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }

        static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
                return v is Object o && map.TryGetValue(o, out Object m) ? m : v;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                Array a = v as Array;
                Array r = Array.CreateInstance(e, a == null ? 0 : a.Length);
                for (int i = 0; a != null && i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), e, map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                IList r = (IList)Activator.CreateInstance(t);
                if (v != null) foreach (object x in (IList)v) r.Add(Copy(x, e, map, depth));
                return r;
            }
            if (Custom(t) && !(t.IsValueType && t.Assembly == typeof(Vector3).Assembly))
            {
                // Nesting is cut off past depth 7: a class field becomes null and a struct is set
                // as it is, with its reference fields shared with the original. Unity's serializer
                // goes down to its own limit of 10 levels.
                if (depth > 7) return t.IsValueType ? v : null;
                object r = Create(t);
                if (v != null) CopyFields(v, r, map, depth + 1);
                return r;
            }
            return v;
        }
    }
}
