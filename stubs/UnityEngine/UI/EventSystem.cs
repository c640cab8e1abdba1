// Stand-in for Unity's UnityEngine.EventSystems (the engine is not rebuilt here): the EventSystem with its selection, the
// pointer events and handler interfaces, and ExecuteEvents. Each frame the EventSystem reads the mouse from Input as
// Unity's StandaloneInputModule does: it finds the topmost raycast-target Graphic under the pointer in the active canvases,
// and sends enter/exit, down, up and click, and begin-drag/drag/end-drag to the handlers, each bubbling up the hierarchy
// to the first object that handles it.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }

        // A placeholder control (art made in the editor, not here) finds its parts by Unity's default child names.
        protected T Part<T>(ref T field, string path) where T : Component
        {
            if (!field && gameObject != null && gameObject.isPlaceholder) field = transform.Find(path).gameObject.GetComponent<T>();
            return field;
        }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is not kept here, unlike Unity, whose BaseEventData stores it
        /// and exposes it through currentInputModule and selectedObject.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    /// <summary>
    /// Only the object hit and the screen position are carried here; Unity's RaycastResult also
    /// holds distance, depth, sorting data and the raycaster module.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        GameObject pressValue;
        internal GameObject lastPress;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerPress
        {
            get { return pressValue; }
            set { if (pressValue == value) return; lastPress = pressValue; pressValue = value; }
        }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

        static List<T> Handlers<T>(GameObject go)
        {
            var found = new List<T>();
            if (go == null || !go.activeInHierarchy) return found;
            foreach (Component c in go.components.ToArray())
                if (c is T h && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)) found.Add(h);
            return found;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Runtime.Report(e); }
            }
            return handlers.Count > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, callbackFunction);
            return handler;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
            // Setting an EventSystem that is not registered, or null, puts it at the head of the
            // list here; Unity only moves an already registered system to the front.
            set { systems.Remove(value); systems.Insert(0, value); }
        }

        [NonSerialized] GameObject selected;
        [NonSerialized] bool selecting;
        [NonSerialized] PointerEventData pointer;
        static GameObject pointed;
        static Vector2 pointedAt;
        public int pixelDragThreshold { get; set; } = 10;

        public GameObject currentSelectedGameObject { get { return selected; } }
        public bool alreadySelecting { get { return selecting; } }

        protected override void OnEnable() { systems.Add(this); }
        protected override void OnDisable() { systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested selection is silently ignored here, whereas Unity logs an error when asked
            // to select while already selecting.
            if (selecting || selected == this.selected) return;
            selecting = true;
            ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
            this.selected = selected;
            ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            selecting = false;
        }

        // Whether the mouse is over a UI element that takes raycasts.
        public bool IsPointerOverGameObject() { return Under(Input.mousePosition) != null; }
        /// <summary>
        /// The pointer id is ignored here and the mouse is always tested, unlike Unity, which
        /// checks the pointer with that id.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return IsPointerOverGameObject(); }

        #region Raycast
        // The object under the pointer: the one the user pointed at (PointAt) while the pointer stays there, else the raycast's.
        static GameObject Under(Vector2 point)
        {
            return pointed && pointed.activeInHierarchy && point == pointedAt ? pointed : RaycastTop(point);
        }

        // The topmost active raycast-target Graphic under the point: a higher canvas sortingOrder first, then later in the
        // hierarchy (drawn later, so on top).
        internal static GameObject RaycastTop(Vector2 point)
        {
            GameObject best = null;
            int bestOrder = int.MinValue;
            // Every root canvas that FindObjectsOfType returns is searched here, with or without a
            // GraphicRaycaster; in Unity a canvas's graphics are hit only through a
            // GraphicRaycaster on it.
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
            {
                if (!canvas.isRootCanvas || canvas.sortingOrder < bestOrder) continue;
                GameObject hit = LastHit(canvas.transform, point);
                if (hit != null && (best == null || canvas.sortingOrder >= bestOrder)) { best = hit; bestOrder = canvas.sortingOrder; }
            }
            return best;
        }

        static GameObject LastHit(Transform t, Vector2 point)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            GameObject hit = null;
            foreach (Component c in t.gameObject.components)
                if (c is Graphic g && g.raycastTarget && g.isActiveAndEnabled && t is RectTransform rt && rt.ScreenRect().Contains(point)) hit = t.gameObject;
            foreach (Transform child in t.Children())
                hit = LastHit(child, point) ?? hit;
            return hit;
        }
        #endregion

        #region Pointer
        /// <summary>
        /// Only the left mouse button is read here; Unity's StandaloneInputModule also handles the
        /// right and middle buttons, touches, scrolling and submit, cancel and move navigation,
        /// none of which happen here.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this) return;
            PointerEventData p = pointer ?? (pointer = new PointerEventData(this) { position = Input.mousePosition });
            Vector2 position = Input.mousePosition;
            p.delta = position - p.position;
            p.position = position;
            p.button = PointerEventData.InputButton.Left;
            GameObject hit = Under(position);
            p.pointerCurrentRaycast = new RaycastResult { gameObject = hit, screenPosition = position };
            if (Input.GetMouseButtonDown(0)) Press(p, hit);
            if (Input.GetMouseButtonUp(0)) Release(p, hit);
            EnterAndExit(p, hit);
            Drag(p);
        }

        void Press(PointerEventData p, GameObject hit)
        {
            p.eligibleForClick = true;
            p.delta = Vector2.zero;
            p.dragging = false;
            p.pressPosition = p.position;
            p.pointerPressRaycast = p.pointerCurrentRaycast;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(hit) != selected) SetSelectedGameObject(null, p);
            GameObject press = ExecuteEvents.ExecuteHierarchy(hit, p, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            float now = Time.unscaledTime;
            if (press != null && press == p.lastPress && now - p.clickTime < 0.3f) p.clickCount++;
            else p.clickCount = 1;
            p.clickTime = now;
            p.pointerPress = press;
            p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
        }

        void Release(PointerEventData p, GameObject hit)
        {
            ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
            if (p.pointerPress != null && p.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit) && p.eligibleForClick)
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
            p.eligibleForClick = false;
            p.pointerPress = null;
            // No drop event is sent on release, unlike Unity, which sends OnDrop up the hierarchy
            // from the object under the pointer when a drag ends there.
            if (p.pointerDrag != null && p.dragging) ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
            p.dragging = false;
            p.pointerDrag = null;
        }

        void Drag(PointerEventData p)
        {
            if (p.pointerDrag == null || !p.IsPointerMoving()) return;
            if (!p.dragging && (p.pressPosition - p.position).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                p.dragging = true;
            }
            if (!p.dragging) return;
            if (p.pointerPress != p.pointerDrag)
            {
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                p.eligibleForClick = false;
                p.pointerPress = null;
            }
            ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
        }

        static void EnterAndExit(PointerEventData p, GameObject enter)
        {
            if (enter == null || p.pointerEnter == null)
            {
                foreach (GameObject h in p.hovered.ToArray()) ExecuteEvents.Execute(h, p, ExecuteEvents.pointerExitHandler);
                p.hovered.Clear();
                if (enter == null) { p.pointerEnter = null; return; }
            }
            if (p.pointerEnter == enter) return;
            Transform common = null;
            for (Transform t = p.pointerEnter == null ? null : p.pointerEnter.transform; t != null && common == null; t = t.parent)
                if (enter.transform.IsChildOf(t)) common = t;
            for (Transform t = p.pointerEnter == null ? null : p.pointerEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerExitHandler);
                p.hovered.Remove(t.gameObject);
            }
            p.pointerEnter = enter;
            for (Transform t = enter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerEnterHandler);
                p.hovered.Add(t.gameObject);
            }
        }

        /// Stand-in only (for the player stand-in): the user puts the pointer on the target, at the middle of its rectangle.
        /// The UI here is not laid out as the editor laid it out, so the target is the object under the pointer, whatever the
        /// raycast finds there, until the pointer moves on. Like Input's hooks, it takes effect at the next frame.
        public static void PointAt(GameObject target)
        {
            pointed = target;
            pointedAt = target.transform is RectTransform rt ? rt.ScreenRect().center : (Vector2)Input.mousePosition;
            Input.SetMousePosition(pointedAt);
        }

        /// Stand-in only (for the player stand-in and tests): clicks the target as a real mouse click on it would,
        /// sending pointer down, up and click (each bubbling up to the first object that handles it) and moving the
        /// selection as a press does. Nothing happens if the target is inactive.
        public static void Click(GameObject target)
        {
            EventSystem system = current;
            Vector2 at = target.transform is RectTransform rt ? rt.ScreenRect().center : (Vector2)Input.mousePosition;
            var p = new PointerEventData(system) { position = at, pressPosition = at, eligibleForClick = true, clickCount = 1, clickTime = Time.unscaledTime };
            p.pointerCurrentRaycast = p.pointerPressRaycast = new RaycastResult { gameObject = target, screenPosition = at };
            if (system != null && ExecuteEvents.GetEventHandler<ISelectHandler>(target) != system.selected) system.SetSelectedGameObject(null, p);
            GameObject press = ExecuteEvents.ExecuteHierarchy(target, p, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            p.pointerPress = press;
            ExecuteEvents.Execute(press, p, ExecuteEvents.pointerUpHandler);
            if (press != null && press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target))
                ExecuteEvents.Execute(press, p, ExecuteEvents.pointerClickHandler);
        }
        #endregion
    }
}
