// The host's filler of inspector fields that no job points at a particular object: a blank placeholder named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace KingdomHost
{
    public static class Placeholders
    {
        /// <summary>
        /// Fields are filled only on types outside Unity's own assembly; the type walk stops at the
        /// first engine type, so the fields of MonoBehaviour and Unity's own components are left
        /// alone.
        /// </summary>
        static readonly Assembly engine = typeof(GameObject).Assembly;

        /// <summary>Asset stand-ins a scene may hold as blank components; the game's own components are built on purpose.</summary>
        static readonly HashSet<string> blankComponents = new HashSet<string> { "PoolingSystem", "MinimapDisplay", "Outline", "TooltipTrigger", "SensitiveJoystick", "FollowTarget", "UIWindow", "InfoBar" };

        /// <summary>
        /// Every null reference field of the game's components under root gets a blank object named
        /// after the field, under the component's object, as the scene held one there. Strings,
        /// lists and arrays are made empty, as Unity's serializer leaves them.
        /// </summary>
        public static void Fill(GameObject root)
        {
            // Passing true includes inactive objects, so disabled parts of the tree get filled
            // too.
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                FillObject(mb, mb.gameObject);
            }
        }

        static void FillObject(object target, GameObject owner)
        {
            // Walks from the runtime type up through its base types; DeclaredOnly reads each
            // level's own fields once, which also reaches private fields declared on base classes.
            for (Type t = target.GetType(); t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Skips readonly and NonSerialized fields, private fields without
                    // SerializeField, and any field that already holds a value.
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    object value = Blank(f.FieldType, f.Name, owner);
                    // A null from Blank means there is no placeholder for that type, and the field
                    // stays null.
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static object Blank(Type type, string name, GameObject owner)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            // Only List<T> is matched; other generic collections fall through to the later checks.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (type == typeof(GameObject))
            {
                return Child(name, owner);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return Child(name, owner).transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // Reads as (game type not on the blank list) or abstract. A game component not on
                // the list gets no placeholder, and an abstract type could not be added.
                if (type.Assembly != engine && !blankComponents.Contains(type.Name) || type.IsAbstract)
                {
                    return null;
                }
                GameObject go = Child(name, owner);
                // Child may return an existing object that already carries the type, and that
                // component is reused.
                Component c = go.GetComponent(type);
                if (c == null)
                {
                    c = go.AddComponent(type);
                    if (c is Selectable)
                    {
                        ((Selectable)c).image = go.AddComponent<Image>();
                    }
                    if (type.Assembly != engine)
                    {
                        // Only a freshly added game component is filled, with its own object as
                        // owner, so its placeholders nest one level deeper.
                        FillObject(c, go);
                    }
                }
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                return so;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            // Covers plain serializable classes with a parameterless constructor; their fields are
            // filled against the same owner object.
            if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object o = Activator.CreateInstance(type);
                FillObject(o, owner);
                return o;
            }
            return null;
        }

        static GameObject Child(string name, GameObject owner)
        {
            // The lookup is by name, so fields with the same name on different components of one
            // object share a single child. For example, two fields named "icon" both point at one
            // "icon" object.
            Transform existing = owner.transform.Find(name);
            if (existing != null)
            {
                return existing.gameObject;
            }
            // Creating the object with a RectTransform lets the placeholder sit under UI parents.
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
