// Stand-in for Unity's Object.Instantiate: clones a hierarchy, copies the fields Unity serializes (public or
// [SerializeField], not static or [NonSerialized]) and points references inside the original at the clone's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            Engine.BeginBuild();
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally { Engine.EndBuildQuiet(); }
            if (copy.activeInHierarchy) Engine.OnActiveChanged(copy, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            map[source] = go;
            map[source.transform] = go.transform;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            Transform from = source.transform, to = go.transform;
            to.localPositionValue = from.localPositionValue;
            to.localRotationValue = from.localRotationValue;
            to.localScaleValue = from.localScaleValue;
            if (from is RectTransform rf) ((RectTransform)to).sizeDeltaValue = rf.sizeDeltaValue;
            foreach (Component comp in source.components)
                if (!(comp is Transform) && !comp.destroyed) map[comp] = go.AddComponent(comp.GetType());
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = to;
                to.children.Add(childCopy.transform);
            }
            return go;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || !CanSerialize(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool CanSerialize(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(object) || t.IsValueType ||
            typeof(Object).IsAssignableFrom(t) || t.IsArray ||
            (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ||
            (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false));

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList list when value.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) nl.Add(CopyValue(item, map));
                    return nl;
            }
            Type t = value.GetType();
            if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
