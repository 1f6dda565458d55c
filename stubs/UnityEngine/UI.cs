// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and TMPro: graphics that keep their
// colour, sprite and text, buttons with click events, and the pointer-down/up trigger the scene used for holds.
// A UnityEvent keeps the scene's persistent calls (target and method name), which Instantiate copies to the clone.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A call the scene file held: a method of a target object, with an optional argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => (listeners ??= new List<UnityAction>()).Add(call);
        public void RemoveListener(UnityAction call) => listeners?.Remove(call);
        public void RemoveAllListeners() => listeners?.Clear();

        /// <summary>What a scene file wires: target.methodName(argument) on each Invoke.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                object[] args = call.argument == null ? new object[0] : new[] { call.argument };
                var method = call.target.GetType().GetMethod(call.methodName, Array.ConvertAll(args, a => a.GetType()));
                method.Invoke(call.target, args);
            }
            if (listeners != null) foreach (UnityAction l in listeners.ToArray()) l();
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The scene's pointer-down and pointer-up entries on a button.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public UnityEvent pointerDown = new UnityEvent();
        public UnityEvent pointerUp = new UnityEvent();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}

namespace TMPro
{
    /// <summary>World-space text (block HP, floor numbers).</summary>
    public class TextMeshPro : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public int sortingOrder;
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
