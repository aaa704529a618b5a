// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): the widgets keep their values and fire their events when a value
// changes; no picture is drawn. Not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase { }
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction a) { _calls.Add(a); }
        public void Invoke() { foreach (var c in _calls.ToArray()) c(); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { _calls.Add(a); }
        public void Invoke(T0 v) { foreach (var c in _calls.ToArray()) c(v); }
    }
}

namespace UnityEngine.UI
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        // The fade ends at once: no frames are drawn.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        string _text = "";
        // Reads back an empty string after null, as Unity's does.
        public string text { get { return _text; } set { _text = value ?? ""; } }
    }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Filled = 3 }
        float _fill = 1;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
        public float alphaHitTestMinimumThreshold { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        /// <summary>
        /// Falls back to an Image on the same object when targetGraphic is not an Image; Unity's
        /// image property gives only targetGraphic as an Image.
        /// </summary>
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        /// <summary>
        /// Looks only at interactable and the enabled state; Unity's Selectable also gives false
        /// under a CanvasGroup that blocks interaction.
        /// </summary>
        public bool IsInteractable() { return interactable && isActiveAndEnabled; }
    }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        // What a click does: selects the button (as the pointer press does) and fires onClick;
        // nothing when the button can't be used.
        public void Press() { if (IsInteractable()) { Select(); onClick.Invoke(); } }
    }
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool _isOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get { return _isOn; } set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); } }
    }
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// This stub has only a setter, so the slider's value can't be read back, unlike Unity's
        /// Slider.
        /// </summary>
        public float value
        {
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
    }
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        int _value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public Text captionText { get; set; }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value
        {
            get { return _value; }
            set
            {
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v == _value) return;
                _value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }
        public void AddOptions(List<string> o) { foreach (var s in o) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void RefreshShownValue() { if (captionText != null) captionText.text = _value < options.Count ? options[_value].text : ""; }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public GameObject selectedObject { get { return EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null; } }
        public BaseInputModule currentInputModule { get { return EventSystem.current != null ? EventSystem.current.currentInputModule : null; } }
    }
    public struct RaycastResult { public GameObject gameObject; }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }
    public class BaseInput : MonoBehaviour
    {
        public bool GetMouseButtonUp(int b) { return Input.GetMouseButtonUp(b); }
    }
    public abstract class BaseInputModule : MonoBehaviour
    {
        BaseInput _input;
        public BaseInput input { get { return _input ?? (_input = GetComponent<BaseInput>() ?? gameObject.AddComponent<BaseInput>()); } }
    }
    public class StandaloneInputModule : BaseInputModule { }
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
        /// <summary>
        /// Only records the object; Unity's EventSystem also sends deselect to the old selection
        /// and select to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData e); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData e); }

    // The scene's EventTrigger: each entry's callback runs on its pointer event.
    public enum EventTriggerType { PointerEnter, PointerExit }
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        void Execute(EventTriggerType id, BaseEventData e) { foreach (var t in triggers) if (t.eventID == id) t.callback.Invoke(e); }
        public void OnPointerEnter(PointerEventData e) { Execute(EventTriggerType.PointerEnter, e); }
        public void OnPointerExit(PointerEventData e) { Execute(EventTriggerType.PointerExit, e); }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData data);
        public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var hs = target.GetComponents<T>();
            foreach (var h in hs)
                if (!(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled)
                {
                    try { f(h, data); } catch (Exception e) { Debug.LogException(e); }
                }
            // True whenever the object has a handler of type T, even when every one was disabled
            // and skipped; Unity's counts only the handlers it actually called.
            return hs.Length > 0;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, data, f)) return t.gameObject;
            return null;
        }
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);
        public static EventFunction<IDropHandler> dropHandler = (h, d) => h.OnDrop((PointerEventData)d);
    }
}
