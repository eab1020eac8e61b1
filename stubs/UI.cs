// Plain stand-in for the Unity engine (not the engine's code), written from the game's callers:
// UnityEvent, pointer handlers, Button, Slider, Toggle, ToggleGroup, TextMeshPro text and input field.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners only; a clone starts with none.</summary>
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> _calls = new();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveListener(UnityAction call) => _calls.RemoveAll(c => c == call);
        public void Invoke() { foreach (var call in _calls.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> _calls = new();
        public void AddListener(UnityAction<T0> call) => _calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _calls.RemoveAll(c => c == call);
        public void Invoke(T0 arg0) { foreach (var call in _calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour { }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>Value clamped to 0..1; a change raises onValueChanged.</summary>
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float _value;
        [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value { get => _value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);

        void Set(float input, bool notify)
        {
            input = Mathf.Clamp01(input);
            if (_value == input) return;
            _value = input;
            if (notify) onValueChanged.Invoke(input);
        }
    }

    /// <summary>Switching a grouped toggle on switches the group's other toggles off.</summary>
    public class Toggle : Selectable
    {
        [SerializeField] bool _isOn;
        [field: SerializeField] public ToggleGroup group { get; set; }

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                // The group is told whether or not the toggle or group is active, and switching a
                // toggle off is never refused; Unity notifies only an active group from an active
                // toggle, and it keeps the last toggle on when the group disallows switching off.
                if (value && group != null) group.NotifyToggleOn(this);
            }
        }
    }

    /// <summary>Its toggles are the live toggles whose group is this one.</summary>
    public class ToggleGroup : UIBehaviour
    {
        IEnumerable<Toggle> Toggles => Engine.AllObjects().SelectMany(g => g.components).OfType<Toggle>().Where(t => ReferenceEquals(t.group, this)).ToList();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in Toggles)
                if (t != toggle && t.isOn) t.isOn = false;
        }

        /// <summary>
        /// sendCallback is ignored because this stub's Toggle has no onValueChanged to raise,
        /// unlike Unity's Toggle.
        /// </summary>
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            foreach (var t in Toggles) t.isOn = false;
        }

        /// <summary>The first switched-on toggle that is enabled and active in the hierarchy.</summary>
        public Toggle GetFirstActiveToggle() => Toggles.FirstOrDefault(t => t.isOn && t.IsActive());
    }
}

namespace TMPro
{
    public class TMP_Text : UIBehaviour
    {
        [SerializeField] string _text = "";
        public virtual string text { get => _text; set => _text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        [SerializeField] string _text = "";
        public string text { get => _text; set => _text = value ?? ""; }
    }
}
