// Stand-in for the scene and prefab data that the Unity editor saves, which can't be had here: a
// blank placeholder of each component, with every unset serialized reference filled by a blank
// object of its type named after the field. Also the field copy behind Object.Instantiate.
// Not part of Unity's API; the host and the tests build their scenes with it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholder
    {
        const int Depth = 3;

        // A blank prefab: an asset that never runs and that Instantiate copies into the scene.
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        public static T Prefab<T>(string name, int count) where T : Component
        {
            T component = Prefab(name).AddComponent<T>();
            Fill(component, count);
            return component;
        }

        // Fills the component's unset fields: GameObjects and components become blank children,
        // arrays get count elements, [Serializable] classes of the game get filled instances.
        public static void Fill(Component component, int count) { FillFields(component, component.gameObject, count, 0); }

        static void FillFields(object target, GameObject owner, int count, int depth)
        {
            for (Type t = target.GetType(); t != null && IsGameType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialization.IsSerialized(f) && f.GetValue(target) == null)
                        f.SetValue(target, Blank(f.FieldType, f.Name, owner, count, depth));
        }

        static bool IsGameType(Type t) { return t.Assembly != typeof(Object).Assembly && t.Assembly != typeof(object).Assembly; }

        static object Blank(Type type, string name, GameObject owner, int count, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, count);
                if (!element.IsValueType)
                    for (int i = 0; i < count; i++) array.SetValue(Blank(element, name + i, owner, count, depth), i);
                return array;
            }
            if (type == typeof(GameObject)) return Child(name, owner);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject child = Child(name, owner);
                Component c = type == typeof(Transform) ? child.transform : child.AddComponent(type);
                if (depth < Depth && IsGameType(type)) FillFields(c, child, count, depth + 1);
                return c;
            }
            if (type.IsClass && IsGameType(type) && type.IsDefined(typeof(SerializableAttribute), false) && depth < Depth)
            {
                object instance = Activator.CreateInstance(type, true);
                FillFields(instance, owner, count, depth + 1);
                return instance;
            }
            return null;
        }

        static GameObject Child(string name, GameObject owner)
        {
            GameObject child = new GameObject(name, owner.isAsset);
            child.transform.parent = owner.transform;
            return child;
        }
    }

    // What Unity serializes: public or [SerializeField] instance fields, not delegates; references to
    // objects inside the copied tree point at their copies, [Serializable] classes and arrays are copied.
    static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
