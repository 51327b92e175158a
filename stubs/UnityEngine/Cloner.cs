// Stand-in for the Unity engine's Instantiate: a deep copy of a GameObject tree with references inside it remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation, bool worldSpace)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            int before = Runtime.ObjectCount;
            Dictionary<object, object> map = new Dictionary<object, object>();
            Runtime.BeginLoading();
            GameObject clone;
            try
            {
                clone = CopyTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                if (parent != null)
                {
                    clone.transform.SetParent(parent, worldSpace);
                }
                else if (!placed)
                {
                    clone.transform.position = source.transform.position;
                    clone.transform.rotation = source.transform.rotation;
                }
                if (placed)
                {
                    clone.transform.position = position;
                    clone.transform.rotation = rotation;
                }
            }
            finally
            {
                Runtime.EndLoading(Runtime.ObjectsSince(before));
            }
            if (original is GameObject)
            {
                return clone;
            }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectValue = copy;
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)nc).enabledValue = b.enabledValue;
                }
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentValue = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized)
                    {
                        continue;
                    }
                    bool engineType = t.Assembly == engine;
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        if (engineType || Serializable(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        /// <summary>What Unity's serializer keeps: plain values, engine objects, [Serializable] types and lists or arrays of them.</summary>
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsSerializable)
            {
                return false;
            }
            return t.Assembly == engine || t.IsSerializable;
        }

        /// <summary>[Serializable], or derived from a [Serializable] class (as behaviour tree tasks are).</summary>
        static bool Marked(Type t)
        {
            return t != null && t != typeof(object) && (t.IsSerializable || Marked(t.BaseType));
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || value is Type)
            {
                return value;
            }
            object mapped;
            // Plain objects that were already copied are looked up here. Two fields that share one
            // object still share one copy in the clone, and cycles end. Unity's serializer copies
            // plain class fields inline, one copy per field, so that sharing is lost there. Engine
            // objects keep their references in both.
            if (!t.IsValueType && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[value] = copy;
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object o in (IList)value)
                {
                    copy.Add(CopyValue(o, map));
                }
                return copy;
            }
            if (t.IsValueType)
            {
                if (t.IsPrimitive || t.Namespace == "UnityEngine" && t.Assembly == engine)
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, boxed, map);
                return boxed;
            }
            // A value whose runtime class is [Serializable], or only inherits from such a class,
            // is deep-copied as that runtime class. Without SerializeReference, Unity stores a
            // plain class field as its declared type and needs the attribute on the class itself,
            // so a subclass instance comes back as the base class.
            if (!(t.Assembly == engine || Marked(t)))
            {
                return value;
            }
            object obj;
            try
            {
                obj = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                obj = RuntimeHelpers.GetUninitializedObject(t);
            }
            map[value] = obj;
            CopyFields(value, obj, map);
            return obj;
        }
    }
}
