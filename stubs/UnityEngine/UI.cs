// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer data
// (UnityEngine.EventSystems): the widgets keep their values and raise their events as Unity's do.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added before an Instantiate travel with the clone, like listeners set in a scene.</summary>
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Clone();
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        internal override UnityEventBase Clone()
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }

        internal override UnityEventBase Clone()
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
            copy.listeners = new List<UnityAction<T0>>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public sealed class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
        public int resizeTextMaxSize = 40;
        public Font font;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public abstract class Selectable : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Found by GetComponent, so it is the first Image on the object. Unity's Selectable.image
        /// is the targetGraphic cast to Image, and it can be set.
        /// </summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public sealed class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Setting text raises onValueChanged when it changes; the host raises onEndEdit.</summary>
    public sealed class InputField : Selectable
    {
        private string m_Text = string.Empty;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                    return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>value is clamped to the options and raises onValueChanged when it changes.</summary>
    public sealed class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        private int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return m_Value; }
            set
            {
                value = Math.Max(0, Math.Min(value, options.Count - 1));
                if (m_Value == value)
                    return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions() { options.Clear(); }
        public void RefreshShownValue() { m_Value = Math.Max(0, Math.Min(m_Value, options.Count - 1)); }
    }

    /// <summary>isOn raises onValueChanged when it changes.</summary>
    public sealed class Toggle : Selectable
    {
        private bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public sealed class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}
