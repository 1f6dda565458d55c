// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform. Messages are called by name (private ones too) through Engine; Instantiate clones a hierarchy
// and copies the fields Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get => this is Component c ? c.gameObject.objectName : objectName;
            set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// Unity applies DontDestroyOnLoad only to root objects and logs a warning for a child.
        /// This stub instead marks the root of the target's hierarchy persistent, whatever depth
        /// the target sits at.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, position, rotation);

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => id;
        /// <summary>
        /// Unity's ToString appends the type name in parentheses after the name. This stub returns
        /// the name alone.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfValue = true;
        /// <summary>A prefab: an inactive template that is never live and gets no messages.</summary>
        internal bool isPrefab;
        /// <summary>What a prefab asset is to the scene: a template for Instantiate, never live itself.</summary>
        public bool IsPrefab { get => isPrefab; set => isPrefab = value; }
        internal bool persistent;
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transformComponent = rect ? new RectTransform() : new Transform();
            Attach(transformComponent);
            Engine.Register(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.go.activeSelfValue) return false;
                    if (t.parentTransform == null && t.go.isPrefab) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.OnActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => transformComponent.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => transformComponent.GetComponentsInChildren<T>();

        /// <summary>Sends a message to every component of this object that has a method of that name.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) Engine.Call(mb, methodName);
        }

        public void BroadcastMessage(string methodName)
        {
            SendMessage(methodName);
            for (int i = 0; i < transformComponent.childCount; i++)
            {
                GameObject child = transformComponent.GetChild(i).go;
                if (child.activeInHierarchy) child.BroadcastMessage(methodName);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transformComponent;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => transform.FindInChildren<T>(false);
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            transform.CollectInChildren(list, false);
            return list.ToArray();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) Engine.OnEnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => enabledValue && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        [SerializeField] internal Vector3 localPositionValue;
        [SerializeField] internal Quaternion localRotationValue = Quaternion.identity;
        [SerializeField] internal Vector3 localScaleValue = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScaleValue;
                for (Transform p = parentTransform; p != null; p = p.parentTransform) s = Vector3.Scale(s, p.localScaleValue);
                return s;
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set => localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue);
            set => localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up
        {
            get => rotation * Vector3.up;
            // Unity's setter turns the transform so its up axis points along value in 3D. This
            // stub only builds a rotation about z from value's x and y, ignoring value.z and
            // discarding any x or y tilt. For value (1, 0, 0), atan2(-1, 0) gives -90 degrees
            // about z.
            set => rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(-value.x, value.y) * 180.0 / Math.PI));
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScaleValue = new Vector3(ps.x != 0 ? scale.x / ps.x : 0, ps.y != 0 ? scale.y / ps.y : 0, ps.z != 0 ? scale.z / ps.z : 0);
            }
            bool now = go.activeInHierarchy;
            if (was != now) Engine.OnActiveChanged(go, now);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children)
                    if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self) localRotationValue = localRotationValue * q;
            else rotation = q * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position = position + translation;
            else position = position + rotation * translation;
        }

        internal T FindInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return default;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) return t;
            foreach (Transform child in children)
            {
                T found = child.FindInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        internal void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in children) child.CollectInChildren(list, includeInactive);
        }
    }

    /// <summary>A UI transform. Its anchored position is its local position: every anchor sits at the parent's
    /// bottom-left corner, in canvas units.</summary>
    public class RectTransform : Transform
    {
        [SerializeField] internal Vector2 sizeDeltaValue = new Vector2(100, 100);
        public Vector2 sizeDelta { get => sizeDeltaValue; set => sizeDeltaValue = value; }
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }
}
