// Engine stand-in: events, UI components (uGUI), the event system and TextMeshPro texts. Nothing is drawn;
// the components keep their state and fire their events as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public abstract class UnityEventBase { }
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) { calls.Add(a); }
        public void RemoveListener(UnityAction a) { calls.Remove(a); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToList()) Engine.Guard(() => c()); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { calls.Add(a); }
        public void RemoveListener(UnityAction<T0> a) { calls.Remove(a); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 v) { foreach (var c in calls.ToList()) Engine.Guard(() => c(v)); }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
    }
    public class Font : Object { }
}

namespace UnityEngine.UI
{
    public partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
    public partial class MaskableGraphic : Graphic { }
    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        float fill = 1;
        /// <summary>
        /// Null when there is no sprite in this stub, unlike Unity, which then falls back to the
        /// material's texture or a white texture.
        /// </summary>
        public Texture mainTexture { get { return sprite?.texture; } }
    }
    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }
    public partial class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }
    public partial class Outline : Shadow { }

    public partial class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public virtual void Select() { EventSystem.current?.SetSelectedGameObject(gameObject); }
        /// <summary>
        /// These handlers do nothing in this stub, unlike Unity, where they move the selectable
        /// through its highlighted and pressed transition states.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData e) { }
        public virtual void OnPointerExit(PointerEventData e) { }
        public virtual void OnPointerDown(PointerEventData e) { }
        public virtual void OnPointerUp(PointerEventData e) { }
        public bool IsInteractable() { return interactable && isActiveAndEnabled; }
    }
    public partial class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData e) { if (IsInteractable()) onClick.Invoke(); }
    }
    public partial class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on;
        public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public virtual void OnPointerClick(PointerEventData e) { if (IsInteractable()) isOn = !isOn; }
    }
    public partial class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        float min = 0, max = 1, v;
        bool whole;
        public float minValue { get { return min; } set { min = value; Set(v, true); } }
        public float maxValue { get { return max; } set { max = value; Set(v, true); } }
        public bool wholeNumbers { get { return whole; } set { whole = value; Set(v, true); } }
        public virtual float value { get { return v; } set { Set(value, true); } }
        public void SetValueWithoutNotify(float x) { Set(x, false); }
        void Set(float x, bool notify)
        {
            x = Mathf.Clamp(x, Math.Min(min, max), Math.Max(min, max));
            if (whole) x = Mathf.Round(x);
            if (x == v) return;
            v = x;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    /// <summary>Stand-in only: an option of Dropdown and TMP_Dropdown.</summary>
    public class DropdownOption
    {
        public string text { get; set; }
        public Sprite image { get; set; }
    }
    /// <summary>Stand-in only: what Dropdown and TMP_Dropdown share.</summary>
    public abstract class DropdownBase<T> : Selectable where T : DropdownOption, new()
    {
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<T> options { get; set; } = new List<T>();
        public Image captionImage { get; set; }
        protected abstract void Caption(string text);
        int v;
        public int value { get { return v; } set { Set(value, true); } }
        public void SetValueWithoutNotify(int x) { Set(x, false); }
        void Set(int x, bool notify)
        {
            if (x == v || options.Count == 0) return;
            v = Mathf.Clamp(x, 0, options.Count - 1);
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(v);
        }
        public void RefreshShownValue()
        {
            var o = options.Count > 0 ? options[Mathf.Clamp(v, 0, options.Count - 1)] : null;
            Caption(o?.text ?? "");
            if (captionImage != null) { captionImage.sprite = o?.image; captionImage.enabled = o?.image != null; }
        }
        public void AddOptions(List<T> o) { options.AddRange(o); RefreshShownValue(); }
        public void AddOptions(List<string> o) { options.AddRange(o.Select(s => new T { text = s })); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); v = 0; RefreshShownValue(); }
    }

    public partial class Dropdown : DropdownBase<Dropdown.OptionData>, IPointerClickHandler
    {
        public class OptionData : DropdownOption
        {
            public OptionData() { }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        public Text captionText { get; set; }
        public Text itemText { get; set; }
        protected override void Caption(string text) { if (captionText != null) captionText.text = text; }
        /// <summary>
        /// Opens no list in this stub, unlike Unity, which builds and shows the options list.
        /// </summary>
        public void Show() { }
        /// <summary>
        /// A click does nothing in this stub, unlike Unity, where clicking an interactable dropdown
        /// shows its list.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData e) { }
    }

    public partial class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        string t = "";
        /// <summary>
        /// No character limit or content-type check is applied here, and nothing in this stub
        /// raises onEndEdit, unlike Unity, which raises it when editing ends.
        /// </summary>
        public string text { get { return t; } set { value = value ?? ""; if (t == value) return; t = value; if (textComponent != null) textComponent.text = value; onValueChanged.Invoke(value); } }
    }

}

namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour { }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem es) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem es) : base(es) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public partial class EventSystem : UIBehaviour
    {
        static EventSystem cur;
        /// <summary>
        /// Falls back to searching the scene in this stub, unlike Unity, where current is the event
        /// system that was last enabled and is null if there is none.
        /// </summary>
        public static EventSystem current { get { return cur != null ? cur : FindObjectOfType<EventSystem>(); } set { cur = value; } }
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// Only stores the object in this stub, unlike Unity, which also sends Deselect to the old
        /// selection and Select to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }
    public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers { get; set; } = new List<Entry>();
        void Fire(EventTriggerType t, BaseEventData e) { foreach (var en in triggers.ToList()) if (en.eventID == t) en.callback.Invoke(e); }
        public virtual void OnPointerEnter(PointerEventData e) { Fire(EventTriggerType.PointerEnter, e); }
        public virtual void OnPointerExit(PointerEventData e) { Fire(EventTriggerType.PointerExit, e); }
        public virtual void OnPointerClick(PointerEventData e) { Fire(EventTriggerType.PointerClick, e); }
        public virtual void OnPointerDown(PointerEventData e) { Fire(EventTriggerType.PointerDown, e); }
        public virtual void OnPointerUp(PointerEventData e) { Fire(EventTriggerType.PointerUp, e); }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData e);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter(e as PointerEventData);
        public static EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit(e as PointerEventData);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick(e as PointerEventData);
        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown(e as PointerEventData);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp(e as PointerEventData);
        /// <summary>Sends the event to every handler on the object, as the event system does for the pointer.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData e, EventFunction<T> f) where T : IEventSystemHandler
        {
            var hs = target.GetComponents<Component>().OfType<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            foreach (var h in hs) Engine.Guard(() => f(h, e ?? new PointerEventData(null)));
            return hs.Count > 0;
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;
    public enum TextAlignmentOptions { Center, Left, Right, TopLeft, Top, TopRight, BottomLeft, Bottom, BottomRight }
    public class TMP_FontAsset : Object { }
    public abstract partial class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36;
        public TextAlignmentOptions alignment { get; set; }
        public void SetText(string s) { text = s; }
    }
    public partial class TextMeshProUGUI : TMP_Text { }
    public partial class TextMeshPro : TMP_Text { }

    public partial class TMP_Dropdown : DropdownBase<TMP_Dropdown.OptionData>
    {
        public class OptionData : DropdownOption
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        public TMP_Text captionText { get; set; }
        public TMP_Text itemText { get; set; }
        protected override void Caption(string text) { if (captionText != null) captionText.text = text; }
    }

    public partial class TMP_InputField : UnityEngine.UI.Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public TMP_Text textComponent { get; set; }
        string t = "";
        public string text { get { return t; } set { value = value ?? ""; if (t == value) return; t = value; if (textComponent != null) textComponent.text = value; onValueChanged.Invoke(value); } }
    }
}
