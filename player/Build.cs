/*
 * Static helpers that create game objects, UI rectangles, colliders, bodies and particle systems
 * from a name, a parent and inspector values, and return the added component so the caller can
 * store or chain it. World objects start from Obj and UI pieces from UI. Image builds on UI, and
 * Button builds on Image. Sprites and clips are cached by name in two static dictionaries, so a
 * name asked for twice gives the same object for as long as the process runs. Button and
 * EventTrigger wiring is stored as persistent listeners that name a target and a method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace GamePlayer
{
    /// <summary>
    /// What a scene file holds, written as code: objects, components, inspector values, button wiring and
    /// prefabs. Art is blank: a sprite or clip is only a name.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// Cache keyed by sprite name; being static, it is shared by every scene built in the
        /// process.
        /// </summary>
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        public static Sprite Sprite(string name)
        {
            // The first request for a name creates the sprite and each later request returns that
            // same object, so two calls to Sprite("coin") give one instance.
            if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite(name);
            return s;
        }

        public static Sprite[] Sprites(string prefix, int count)
        {
            var list = new Sprite[count];
            // The index is appended to the prefix with no separator, so Sprites("loading", 3)
            // yields loading0, loading1 and loading2; a count of 0 gives an empty array and a
            // negative count throws when the array is created.
            for (int i = 0; i < count; i++) list[i] = Sprite(prefix + i);
            return list;
        }

        public static AudioClip Clip(string name, float length = 0.5f)
        {
            // The length only counts on the first call for a name; a later call with another
            // length gets the cached clip with its first length.
            if (!clips.TryGetValue(name, out AudioClip c)) clips[name] = c = new AudioClip(name, length);
            return c;
        }

        /// <summary>A world object at a local position under its parent.</summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0)
        {
            var go = new GameObject(name) { layer = layer };
            // Passing false keeps the local values, so the position set next is relative to the
            // parent; with no parent the object stays at the root.
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>A prefab: an inactive template for the pool, never live itself.</summary>
        public static GameObject Prefab(string name, int layer = 0)
        {
            // No parent is set, so every prefab sits at the root with the layer given.
            var go = new GameObject(name) { layer = layer, IsPrefab = true };
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();
        /// <summary>
        /// The Component overload adds to the component's own game object, so
        /// image.Add&lt;Button&gt;() puts the button beside the image.
        /// </summary>
        public static T Add<T>(this Component c) where T : Component => c.gameObject.AddComponent<T>();

        /// <summary>A UI object: anchored at the parent's bottom-left corner, in canvas units.</summary>
        public static RectTransform UI(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            // The object is created with a RectTransform, which the cast on the next line depends
            // on.
            var go = new GameObject(name, typeof(RectTransform));
            var rect = (RectTransform)go.transform;
            if (parent != null) rect.SetParent(parent, false);
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(w, h);
            return rect;
        }

        public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, string sprite = null)
        {
            var image = UI(name, parent, x, y, w, h).Add<Image>();
            // With no sprite name the image keeps no sprite.
            if (sprite != null) image.sprite = Sprite(sprite);
            return image;
        }

        public static Text Text(string name, Transform parent, string text = "", float x = 0, float y = 0, float w = 300, float h = 60)
        {
            var t = UI(name, parent, x, y, w, h).Add<Text>();
            t.text = text;
            return t;
        }

        public static TextMeshPro WorldText(string name, Transform parent, string text = "", float x = 0, float y = 0)
        {
            var t = Obj(name, parent, x, y).Add<TextMeshPro>();
            t.text = text;
            return t;
        }

        /// <summary>A button with its image, calling target.method(arg) when clicked, as the scene wired it.
        /// With no target it is left unwired (the code wires it).</summary>
        public static Button Button(string name, Transform parent, UnityEngine.Object target = null, string method = null, object arg = null,
            float x = 0, float y = 0, float w = 200, float h = 100)
        {
            // Every button draws the shared "button" sprite, sized like the button, and the Button
            // is added beside that image.
            var image = Image(name, parent, x, y, w, h, "button");
            var button = image.Add<Button>();
            // With a target, method and arg are stored as given; Player.Press later fires them
            // through onClick.Invoke.
            if (target != null) button.onClick.AddPersistentListener(target, method, arg);
            return button;
        }

        /// <summary>The pointer-down and pointer-up entries the scene set on a button for hold-to-repeat.</summary>
        public static void Hold(Button button, UnityEngine.Object target, string down, string up)
        {
            // Player.Press calls these pointerDown and pointerUp entries around the held time,
            // before it calls onClick.
            var trigger = button.Add<EventTrigger>();
            trigger.pointerDown.AddPersistentListener(target, down);
            trigger.pointerUp.AddPersistentListener(target, up);
        }

        public static ParticleSystem Particles(string name, Transform parent, float lifetime = 1f)
        {
            var ps = Obj(name, parent).Add<ParticleSystem>();
            var main = ps.main;
            // Only the lifetime is set through the main module; Build.Particles leaves the rest of
            // the system at its defaults.
            main.startLifetime = lifetime;
            return ps;
        }

        public static SpriteRenderer SpriteObj(string name, Transform parent, float x = 0, float y = 0, string sprite = null, int layer = 0)
        {
            var r = Obj(name, parent, x, y, layer).Add<SpriteRenderer>();
            // A null sprite falls back to the object's name, so SpriteObj("Body", ..., "flash")
            // draws "flash", while a call without a sprite draws a sprite named "Body".
            r.sprite = Sprite(sprite ?? name);
            return r;
        }

        public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false, float ox = 0, float oy = 0)
        {
            var box = go.Add<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.offset = new Vector2(ox, oy);
            box.isTrigger = trigger;
            return box;
        }

        public static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false, float ox = 0, float oy = 0)
        {
            var c = go.Add<CircleCollider2D>();
            c.radius = radius;
            c.offset = new Vector2(ox, oy);
            c.isTrigger = trigger;
            return c;
        }

        /// <summary>
        /// Defaults give a dynamic body with normal gravity and no drag, which lets it fall.
        /// </summary>
        public static Rigidbody2D Body(GameObject go, RigidbodyType2D type = RigidbodyType2D.Dynamic, float gravity = 1f, float drag = 0f)
        {
            var rb = go.Add<Rigidbody2D>();
            rb.bodyType = type;
            rb.gravityScale = gravity;
            rb.drag = drag;
            return rb;
        }

        /// <summary>One value per enum member, in enum order.</summary>
        public static T[] ForEach<E, T>(Func<E, int, T> make) where E : struct, Enum
        {
            // GetValues sorts members by their underlying value, and i is the position in that
            // array, not the value: for an enum {A = 0, B = 5}, make gets (A, 0) and then (B, 1).
            E[] values = (E[])Enum.GetValues(typeof(E));
            var list = new T[values.Length];
            for (int i = 0; i < values.Length; i++) list[i] = make(values[i], i);
            return list;
        }
    }
}
