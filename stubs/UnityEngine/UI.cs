// Part of the Unity engine stand-in: the UI (UnityEngine.UI widgets, UnityEngine.Events, UnityEngine.EventSystems,
// Canvas). Widgets keep state only; nothing is drawn. Events are raised as Unity raises them, on a change of value.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners run in the order they were added; one added while the event runs takes effect next time.
    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> m_Calls;
        protected List<Delegate> Calls => m_Calls ??= new List<Delegate>();
        protected void Add(Delegate call) { if (call != null) Calls.Add(call); }
        protected Delegate[] Snapshot() => Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    // Base of every UI component.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.UI
{
    // Graphic: colour, material and the cross-fade alpha (what Unity keeps on the CanvasRenderer). The fade is worked
    // out from the clock when read: crossFadeAlpha goes from its value at the call to crossFadeTargetAlpha over
    // the duration, in scaled time or, with ignoreTimeScale, in real time.
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;
        private float m_FadeFrom = 1f, m_FadeTo = 1f, m_FadeStart, m_FadeDuration;
        private bool m_FadeRealtime;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public static Material defaultGraphicMaterial => s_DefaultMaterial ??= new Material { name = "Default UI Material" };
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
        public RectTransform rectTransform => transform as RectTransform;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            float current = crossFadeAlpha;
            m_FadeRealtime = ignoreTimeScale;
            m_FadeFrom = current;
            m_FadeTo = alpha;
            m_FadeDuration = Math.Max(0f, duration);
            m_FadeStart = FadeClock();
        }

        public float crossFadeAlpha
        {
            get
            {
                if (m_FadeDuration <= 0f) return m_FadeTo;
                float t = Mathf.Clamp01((FadeClock() - m_FadeStart) / m_FadeDuration);
                return m_FadeFrom + (m_FadeTo - m_FadeFrom) * t;
            }
        }

        private float FadeClock() => m_FadeRealtime ? Time.unscaledTime : Time.time;

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        // The RectTransform takes the sprite's size in pixels.
        public override void SetNativeSize()
        {
            var rt = rectTransform;
            if (m_Sprite == null || rt == null) return;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public override void SetNativeSize()
        {
            var rt = rectTransform;
            if (m_Texture == null || rt == null) return;
            rt.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
        }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, disabledColor;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f),
        };
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    // isOn raises onValueChanged only when it changes. A toggle takes part in its group while registered: it
    // registers when `group` is set and on OnEnable, and leaves on OnDisable. Turning it on turns the group's other
    // toggles off (their events first); turning the last one off is refused unless the group allows switching off.
    // The checkmark `graphic` is shown (alpha 1) when on and hidden (alpha 0) when off.
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null)
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn) m_Group.NotifyToggleOn(this);
                }
                ShowGraphic();
            }
        }

        protected override void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn) m_Group.NotifyToggleOn(this);
            }
            ShowGraphic();
        }

        protected override void OnDisable()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.IsRegistered(this))
            {
                if (m_IsOn)
                    m_Group.NotifyToggleOn(this);
                else if (!m_Group.allowSwitchOff && !m_Group.AnyTogglesOn())
                {
                    m_IsOn = true;
                    return;
                }
            }
            ShowGraphic();
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        private void ShowGraphic()
        {
            if (graphic != null) graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, 0f, true);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        [NonSerialized] private List<Toggle> m_Toggles;

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        // Members are the toggles that registered and still name this group and are not destroyed.
        private List<Toggle> Members()
        {
            m_Toggles ??= new List<Toggle>();
            m_Toggles.RemoveAll(t => t == null || t.group != this);
            return m_Toggles;
        }

        public void RegisterToggle(Toggle toggle)
        {
            var list = Members();
            if (toggle != null && !list.Contains(toggle)) list.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) => Members().Remove(toggle);

        public bool IsRegistered(Toggle toggle) => Members().Contains(toggle);

        // Every other member is switched off, each raising its own event.
        public void NotifyToggleOn(Toggle toggle)
        {
            RegisterToggle(toggle);
            foreach (var t in Members().ToArray())
                if (t != toggle) t.isOn = false;
        }

        public bool AnyTogglesOn() => Members().Exists(t => t.isOn);

        public void SetAllTogglesOff()
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            try { foreach (var t in Members().ToArray()) t.isOn = false; }
            finally { m_AllowSwitchOff = old; }
        }
    }

    // value stays within minValue..maxValue (rounded when wholeNumbers); onValueChanged is raised when it changes,
    // including when a new range moves it.
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();
        public RectTransform handleRect;

        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }

        private void Set(float input)
        {
            float v = Math.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = MathF.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] private string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    // value is kept within the options when there are any; the caption shows the chosen option's text.
    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;

        public List<OptionData> options { get => m_Options; set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); } }

        public int value
        {
            get => m_Value;
            set
            {
                int v = m_Options.Count > 0 ? Math.Clamp(value, 0, m_Options.Count - 1) : value;
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText == null) return;
            captionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
        }
    }

    // Normalised positions are kept in 0..1; onValueChanged is raised with the pair when either changes.
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [SerializeField] private Vector2 m_Normalized;

        public Vector2 normalizedPosition
        {
            get => m_Normalized;
            set
            {
                var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v.x == m_Normalized.x && v.y == m_Normalized.y) return;
                m_Normalized = v;
                onValueChanged.Invoke(v);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => m_Normalized.x;
            set => normalizedPosition = new Vector2(value, m_Normalized.y);
        }    }
}
