// Plain stand-in of the Unity engine: UnityEngine.UI components (they hold values; nothing is rendered).
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        Sprite m_OverrideSprite;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => m_OverrideSprite ?? sprite; set => m_OverrideSprite = value; }
        public void SetNativeSize()
        {
            var s = overrideSprite;
            if (s != null) rectTransform.sizeDelta = s.rect.size;
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool m_IsOn;
        ToggleGroup m_Group;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group { get => m_Group; set { m_Group = value; if (m_IsOn && value != null) value.NotifyToggleOn(this); } }
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.AnyOtherOn(this)) return;
                Set(value);
            }
        }
        internal void SwitchOff() { if (m_IsOn) Set(false); }
        void Set(bool value)
        {
            m_IsOn = value;
            if (value) m_Group?.NotifyToggleOn(this);
            onValueChanged.Invoke(value);
        }
    }

    // The last toggle on stays on (allowSwitchOff is never set in the game).
    public class ToggleGroup : UIBehaviour
    {
        Toggle[] Members => Engine.Behaviours.OfType<Toggle>().Where(t => t.group == this).ToArray();
        internal bool AnyOtherOn(Toggle except) => Members.Any(t => t != except && t.isOn);
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in Members) if (t != toggle) t.SwitchOff();
        }
    }

    public class Slider : Selectable
    {
        float m_Max = 1f, m_Value;
        public float maxValue { get => m_Max; set { m_Max = value; m_Value = Clamp(m_Value); } }
        /// <summary>
        /// Setting value raises no event here. Unity's Slider invokes onValueChanged when the value
        /// changes.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Clamp(value); }
        /// <summary>
        /// There is no minValue here, so the range runs between 0 and maxValue. Unity's Slider
        /// clamps between its own minValue and maxValue.
        /// </summary>
        float Clamp(float v) => Mathf.Clamp(v, Math.Min(0, m_Max), Math.Max(0, m_Max));
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    // Normalized positions move the content (content anchored at the top-left of the scroll rect).
    public class ScrollRect : UIBehaviour
    {
        Vector2 m_Normalized = new Vector2(0, 1);
        public RectTransform content { get; set; }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
        }
        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(0, value); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(1, value); }

        float Hidden(int axis) => content == null ? 0 : content.rect.size[axis] - ((RectTransform)transform).rect.size[axis];

        float GetNormalized(int axis)
        {
            float h = Hidden(axis);
            if (h <= 0) return m_Normalized[axis];
            float p = content.anchoredPosition[axis];
            return axis == 0 ? -p / h : 1 - p / h;
        }

        void SetNormalized(int axis, float v)
        {
            m_Normalized[axis] = v;
            float h = Hidden(axis);
            if (h > 0)
            {
                var p = content.anchoredPosition;
                p[axis] = axis == 0 ? -v * h : (1 - v) * h;
                content.anchoredPosition = p;
            }
        }
    }

    /// <summary>
    /// This lays out nothing here. Unity's GridLayoutGroup sets its children's positions and sizes
    /// in a grid.
    /// </summary>
    public class GridLayoutGroup : UIBehaviour { }

    public class AspectRatioFitter : UIBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }
}
