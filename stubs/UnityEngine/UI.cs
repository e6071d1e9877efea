/*
 * Stand-in for Unity's UI (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems and the
 * TextMeshPro types of TMPro): the controls keep their values and call their onValueChanged when a
 * value changes, as in Unity; nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var listener in listeners.ToList()) listener(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (var listener in listeners.ToList()) listener(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; private set; } = new ToggleEvent();
        private bool on;
        private ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                toggleGroup?.toggles.Add(this);
            }
        }

        // Switching one on switches the others of its group off.
        public bool isOn
        {
            get { return on; }
            // Unlike Unity, where a group that doesn't allow switching off keeps its last toggle
            // on, this stub lets any toggle turn off, leaving none on.
            set
            {
                if (on == value) return;
                on = value;
                if (on && toggleGroup != null)
                    foreach (Toggle other in toggleGroup.toggles.ToList())
                        if (other != this) other.isOn = false;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public Toggle GetFirstActiveToggle() { return toggles.FirstOrDefault(t => t.isOn); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; private set; } = new SliderEvent();
        private float current;

        public float value
        {
            get { return current; }
            set
            {
                // Unlike Unity, the value is not clamped to a minimum and maximum or rounded to
                // whole numbers.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
    }

    public class LayoutGroup : Behaviour { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : LayoutGroup { }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// An empty body: unlike Unity, no layout is computed.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>
        /// Unity sets current when an EventSystem is enabled; here each newly made one becomes
        /// current.
        /// </summary>
        public EventSystem() { current = this; }

        public GameObject currentSelectedGameObject { get; private set; }

        // The objects that lie under the pointer, as the host says.
        public List<GameObject> hovered { get; } = new List<GameObject>();

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject hit in hovered) raycastResults.Add(new RaycastResult { gameObject = hit });
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; private set; } = new OnChangeEvent();
        public TMP_InputValidator inputValidator { get; set; }
        public bool readOnly { get; set; }
        private string current = string.Empty;
        private int caret;

        public string text
        {
            get { return current; }
            set
            {
                value = value ?? string.Empty;
                if (current == value) return;
                current = value;
                caretPosition = caret;
                onValueChanged.Invoke(current);
            }
        }

        public int caretPosition
        {
            get { return caret; }
            set { caret = Math.Max(0, Math.Min(value, current.Length)); }
        }

        // The field that the EventSystem has selected is the focused one.
        public bool isFocused { get { return EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject; } }

        public void ActivateInputField() { EventSystem.current?.SetSelectedGameObject(gameObject); }
        public void ForceLabelUpdate() { }

        // What the user does: select the field and type over its text; each character goes
        // through the validator when there is one.
        public void Type(string input)
        {
            if (readOnly || !interactable) return;
            ActivateInputField();
            string typed = string.Empty;
            int pos = 0;
            foreach (char ch in input)
            {
                if (inputValidator != null) inputValidator.Validate(ref typed, ref pos, ch);
                else typed = typed.Insert(pos++, ch.ToString());
            }
            caret = pos;
            text = typed;
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged { get; private set; } = new DropdownEvent();
        public List<OptionData> options { get; set; } = new List<OptionData>();
        private int current;

        public int value
        {
            get { return current; }
            set
            {
                // Unlike TMP_Dropdown, which clamps the value to the option indices, any int is
                // accepted here.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(current);
            }
        }

        // As in Unity, clearing resets the value without a callback.
        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }

        public void AddOptions(List<OptionData> newOptions) { options.AddRange(newOptions); }
    }
}
