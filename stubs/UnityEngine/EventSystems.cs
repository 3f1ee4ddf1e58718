// Stand-in for the Unity engine (UnityEngine.EventSystems): event data, the handler interfaces,
// ExecuteEvents (send to a handler, bubbling up the hierarchy), EventTrigger, raycasters, and the
// EventSystem with the host's input driver: static methods (Tap, PointerDown/Move/Up, Drag) that
// act as a player's finger, sending the pointer events as Unity's touch input module does, only
// to objects a UI raycast would reach. Screen space = world space (no camera projection).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerClick { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public Camera enterEventCamera => pointerCurrentRaycast.module == null ? null : pointerCurrentRaycast.module.eventCamera;
        public Camera pressEventCamera => pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera;
        public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
        public override string ToString() => "<pointer " + pointerId + " at " + position + " enter " + pointerEnter?.name + " press " + pointerPress?.name + " drag " + pointerDrag?.name + ">";
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float index;
        public int depth;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class =>
            data as T ?? throw new ArgumentException("Invalid type: " + data?.GetType() + " passed to event expecting " + typeof(T));

        static PointerEventData P(BaseEventData d) => ValidateEventData<PointerEventData>(d);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(P(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(P(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(P(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(P(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(P(d));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag(P(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(P(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(P(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(P(d));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop(P(d));

        // As Unity: a component gets events when it is a handler and, if a Behaviour, active and enabled.
        static bool ShouldSend<T>(Component c) => c is T && !(c is Behaviour b && !b.isActiveAndEnabled);

        static List<Component> Handlers<T>(GameObject go) =>
            go == null || !go.activeInHierarchy ? new List<Component>() : go.GetComponents<Component>().Where(ShouldSend<T>).ToList();

        /// <summary>Calls every handler of T on target (not its parents); exceptions are logged, as in Unity.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor((T)(object)h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>Sends to the first object, from root up its parents, that handles T; returns it (or null).</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6,
        InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14
    }

    /// <summary>Runs its entries for each event it gets; like Unity's, it handles every pointer event type, so they stop bubbling here.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers { get => m_Delegates ?? (m_Delegates = new List<Entry>()); set => m_Delegates = value; }

        void Run(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in triggers.ToList())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Run(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Run(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Run(EventTriggerType.PointerClick, eventData);
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => Run(EventTriggerType.InitializePotentialDrag, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Run(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Run(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Run(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Run(EventTriggerType.Drop, eventData);
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current
        {
            get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
            set { if (value == null) return; systems.Remove(value); systems.Insert(0, value); }
        }

        public int pixelDragThreshold = 10;
        public GameObject firstSelectedGameObject;
        GameObject selected;
        public bool alreadySelecting { get; private set; }

        protected override void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected override void OnDisable() => systems.Remove(this);
        protected override void Start() { if (firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject); }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, null);
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            alreadySelecting = true;
            this.selected = selected;
            alreadySelecting = false;
        }

        /// <summary>All objects under eventData.position that a raycast reaches, topmost first (UI first, then 2D colliders outside canvases).</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            raycastResults.AddRange(Hits(eventData.position));
        }

        public override string ToString() => "<EventSystem selected " + selected?.name + ", pointer " + pointer + ">";

        // ---------------- raycasting ----------------

        internal static IEnumerable<RaycastResult> Hits(Vector2 sp)
        {
            var ui = new List<(Graphic g, List<int> order, int sortingOrder)>();
            var physics = new List<GameObject>();
            foreach (var go in Host.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var g in go.GetComponents<Graphic>())
                    if (GraphicBlock(g, sp, true) == null) ui.Add((g, Order(go.transform), SortingOrder(g.canvas)));
                if (go.GetComponentInParent<Canvas>() == null && go.GetComponents<Collider2D>().Any(c => c.enabled && c.OverlapPoint(sp)))
                    physics.Add(go);
            }
            int i = 0;
            foreach (var h in ui.OrderByDescending(h => h.sortingOrder).ThenByDescending(h => h.order, OrderComparer.Instance))
                yield return new RaycastResult { gameObject = h.g.gameObject, module = RaycasterOf(h.g.canvas), index = i++, depth = h.order.Count, sortingOrder = h.sortingOrder, screenPosition = sp, worldPosition = sp, worldNormal = Vector3.back };
            foreach (var go in physics.OrderByDescending(g => g.GetComponent<SpriteRenderer>()?.sortingOrder ?? 0).ThenByDescending(g => Order(g.transform), OrderComparer.Instance))
                yield return new RaycastResult { gameObject = go, index = i++, screenPosition = sp, worldPosition = sp, worldNormal = Vector3.back };
        }

        // Draw order: a later sibling, and a child after its parent, is drawn on top.
        static List<int> Order(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }
        sealed class OrderComparer : IComparer<List<int>>
        {
            public static readonly OrderComparer Instance = new OrderComparer();
            public int Compare(List<int> a, List<int> b)
            {
                for (int i = 0; i < Math.Min(a.Count, b.Count); i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
                return a.Count.CompareTo(b.Count);
            }
        }

        static int SortingOrder(Canvas c)
        {
            while (c != null && !c.overrideSorting && !c.isRootCanvas) c = c.transform.parent.GetComponentInParent<Canvas>();
            return c != null ? c.sortingOrder : 0;
        }

        static GraphicRaycaster RaycasterOf(Canvas canvas)
        {
            for (var t = canvas == null ? null : canvas.transform; t != null; t = t.parent)
            {
                var r = t.GetComponent<GraphicRaycaster>();
                if (r != null && t.GetComponent<Canvas>() != null) return r;
            }
            return null;
        }

        /// <summary>Why a raycast at sp misses graphic g (null when it hits), as Unity's GraphicRaycaster and Graphic.Raycast decide.</summary>
        static string GraphicBlock(Graphic g, Vector2 sp, bool checkRect)
        {
            if (!g.isActiveAndEnabled) return g.GetType().Name + " on " + g.name + " is disabled";
            if (!g.raycastTarget) return g.GetType().Name + " on " + g.name + " has raycastTarget off";
            if (g.canvasRenderer != null && g.canvasRenderer.cull) return g.name + " is culled";
            var canvas = g.canvas;
            if (canvas == null) return g.name + " has no enabled Canvas above it";
            var raycaster = RaycasterOf(canvas);
            if (raycaster != null && !raycaster.isActiveAndEnabled) return "the GraphicRaycaster on " + raycaster.name + " is disabled";
            if (checkRect && !RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, sp, null)) return sp + " is outside " + g.name;
            bool ignoreParentGroups = false;
            for (var t = g.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var c in t.GetComponents<Component>())
                {
                    if (c is Canvas cv && cv.overrideSorting) stop = true;
                    if (!(c is ICanvasRaycastFilter filter)) continue;
                    if (c is CanvasGroup group)
                    {
                        if (!group.enabled || ignoreParentGroups) continue;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                        if (!group.IsRaycastLocationValid(sp, null)) return "the CanvasGroup on " + t.name + " does not block raycasts";
                    }
                    else if (!filter.IsRaycastLocationValid(sp, raycaster?.eventCamera))
                        return c.GetType().Name + " on " + t.name + " rejects the raycast (ICanvasRaycastFilter)";
                }
                if (stop) break;
            }
            return null;
        }

        static bool ColliderReached(GameObject go) => go.GetComponentInParent<Canvas>() == null && go.GetComponents<Collider2D>().Any(c => c.enabled);

        /// <summary>
        /// Host: why a raycast would not reach target (null when it does). Reached: target active in
        /// hierarchy and either a Graphic hit or, outside any Canvas, an enabled Collider2D. The Graphic
        /// is target's own, else one on its descendants (the event then bubbles up through target), else
        /// the first on its ancestors. A Graphic is hit when enabled, raycastTarget on, under an enabled
        /// Canvas whose GraphicRaycaster (the nearest above, if any) is enabled, no CanvasGroup above
        /// (ignoreParentGroups respected) has blocksRaycasts off, and every ICanvasRaycastFilter on it and
        /// its ancestors passes IsRaycastLocationValid(screen position, camera). Occlusion by other
        /// objects is not considered.
        /// </summary>
        public static string Unreachable(GameObject target, Vector2 sp)
        {
            if (target == null) return "no target";
            if (!target.activeInHierarchy) return target.name + " is not active in hierarchy";
            var candidates = target.GetComponents<Component>().Where(c => c is Graphic || c is Collider2D).Select(c => c.gameObject).Take(1).ToList();
            if (candidates.Count == 0) candidates = target.GetComponentsInChildren<Component>().Where(c => c is Graphic || c is Collider2D).Select(c => c.gameObject).Distinct().ToList();
            if (candidates.Count == 0)
                for (var t = target.transform.parent; t != null && candidates.Count == 0; t = t.parent)
                    if (t.GetComponents<Component>().Any(c => c is Graphic || c is Collider2D)) candidates.Add(t.gameObject);
            if (candidates.Count == 0) return target.name + " has no Graphic (or Collider2D) on it, its children or its parents";
            string why = null;
            foreach (var go in candidates)
            {
                foreach (var g in go.GetComponents<Graphic>()) { why = GraphicBlock(g, sp, false); if (why == null) return null; }
                if (ColliderReached(go)) return null;
                why = why ?? go.name + " has no Graphic and no enabled Collider2D outside a Canvas";
            }
            return why;
        }

        /// <summary>Screen position of an object: the world position of its rect's centre (or of its transform); screen = world.</summary>
        public static Vector2 ScreenPositionOf(GameObject go)
        {
            if (go.transform is RectTransform rt) return rt.TransformPoint(rt.rect.center);
            return go.transform.position;
        }

        // ---------------- the host's input: one finger ----------------

        static PointerEventData pointer;
        static bool pressed;
        static float lastClickTime = -10f;
        static GameObject lastClick;
        static int clicks;

        static EventSystem() { Host.Cleared += () => { pointer = null; pressed = false; lastClick = null; systems.Clear(); }; }

        static bool Ready()
        {
            var es = current;
            if (es != null && es.isActiveAndEnabled) return true;
            Debug.LogWarning("[EventSystem] no enabled EventSystem in the scene: input not sent");
            return false;
        }

        static GameObject Reach(GameObject target, Vector2 sp)
        {
            var why = Unreachable(target, sp);
            if (why == null) return target;
            Debug.Log("[EventSystem] " + (target == null ? "null" : target.name) + " not reached: " + why);
            return null;
        }
        static GameObject TopHit(Vector2 sp) => Hits(sp).Select(h => h.gameObject).FirstOrDefault();

        static RaycastResult Result(GameObject over, Vector2 sp) => over == null ? new RaycastResult { screenPosition = sp } :
            new RaycastResult { gameObject = over, module = RaycasterOf(over.GetComponentInParent<Canvas>()), screenPosition = sp, worldPosition = sp, worldNormal = Vector3.back };

        static void EnterExit(PointerEventData e, GameObject newEnter)
        {
            if (newEnter == null || e.pointerEnter == null)
            {
                foreach (var h in e.hovered.ToList()) ExecuteEvents.Execute(h, e, ExecuteEvents.pointerExitHandler);
                e.hovered.Clear();
                if (newEnter == null) { e.pointerEnter = null; return; }
            }
            if (e.pointerEnter == newEnter) return;
            Transform common = null;
            for (var a = e.pointerEnter?.transform; a != null && common == null; a = a.parent)
                if (newEnter.transform.IsChildOf(a)) common = a;
            for (var t = e.pointerEnter?.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerExitHandler);
                e.hovered.Remove(t.gameObject);
            }
            e.pointerEnter = newEnter;
            for (var t = newEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerEnterHandler);
                e.hovered.Add(t.gameObject);
            }
        }

        static void Press(GameObject over, Vector2 sp)
        {
            if (pressed) Release(pointer.pointerEnter, pointer.position);
            var e = pointer = new PointerEventData(current)
            {
                pointerId = 0, button = PointerEventData.InputButton.Left, position = sp, pressPosition = sp,
                eligibleForClick = true, useDragThreshold = true, pointerCurrentRaycast = Result(over, sp), pointerPressRaycast = Result(over, sp)
            };
            pressed = true;
            Input.mousePosition = sp;
            EnterExit(e, over);
            var down = ExecuteEvents.ExecuteHierarchy(over, e, ExecuteEvents.pointerDownHandler);
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (down == null) down = click;
            float now = Time.unscaledTime;
            e.clickCount = clicks = down != null && down == lastClick && now - lastClickTime < 0.3f ? clicks + 1 : 1;
            e.pointerPress = down; e.rawPointerPress = over; e.pointerClick = click; e.clickTime = now;
            lastClick = down; lastClickTime = now;
            e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            if (e.pointerDrag != null) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.initializePotentialDrag);
        }

        static void Move(GameObject over, Vector2 sp)
        {
            var e = pointer ?? (pointer = new PointerEventData(current) { position = sp });
            e.delta = sp - e.position; e.position = sp; e.pointerCurrentRaycast = Result(over, sp);
            Input.mousePosition = sp;
            EnterExit(e, over);
            if (!pressed || !e.IsPointerMoving() || e.pointerDrag == null) return;
            int threshold = current?.pixelDragThreshold ?? 10;
            if (!e.dragging && (!e.useDragThreshold || (e.pressPosition - sp).sqrMagnitude >= threshold * threshold))
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                e.dragging = true;
            }
            if (!e.dragging) return;
            if (e.pointerPress != e.pointerDrag)
            {
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                e.eligibleForClick = false; e.pointerPress = null; e.rawPointerPress = null;
            }
            ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
        }

        static void Release(GameObject over, Vector2 sp)
        {
            var e = pointer;
            if (e == null || !pressed) return;
            pressed = false;
            e.delta = sp - e.position; e.position = sp; e.pointerCurrentRaycast = Result(over, sp);
            Input.mousePosition = sp;
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (e.pointerClick != null && e.pointerClick == click && e.eligibleForClick) ExecuteEvents.Execute(e.pointerClick, e, ExecuteEvents.pointerClickHandler);
            if (e.pointerDrag != null && e.dragging) ExecuteEvents.ExecuteHierarchy(over, e, ExecuteEvents.dropHandler);
            e.eligibleForClick = false; e.pointerPress = null; e.rawPointerPress = null; e.pointerClick = null;
            if (e.pointerDrag != null && e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
            e.pointerDrag = null; e.dragging = false;
            EnterExit(e, null);
        }

        static void Frames(int n) { if (n > 0) Host.Frame(n); }

        // One step of the finger over target (if a raycast reaches it, else nothing) at 'at' or its
        // screen position; with no target, over the topmost object a raycast hits at 'at'.
        static bool Act(Action<GameObject, Vector2> step, GameObject target, Vector2? at)
        {
            if (!Ready() || target == null && at == null) return false;
            var sp = at ?? ScreenPositionOf(target);
            var over = target != null ? Reach(target, sp) : TopHit(sp);
            step(over, sp);
            return over != null;
        }

        // Host input. A GameObject target gets the events only where a raycast reaches it (see
        // Unreachable), at its screen position or 'at'; a Vector2 alone acts on the topmost object a
        // raycast hits there. Each returns whether something was reached; events are sent at once,
        // frames run only where framesBetween asks.
        /// <summary>Host input: finger down: enter, pointer down (bubbling), initialize potential drag.</summary>
        public static bool PointerDown(GameObject target, Vector2? at = null) => target != null && Act(Press, target, at);
        public static bool PointerDown(Vector2 at) => Act(Press, null, at);
        /// <summary>Host input: finger moves: exit/enter, begin drag once past the drag threshold, drag.</summary>
        public static bool PointerMove(GameObject target, Vector2? at = null) => target != null && Act(Move, target, at);
        public static bool PointerMove(Vector2 at) => Act(Move, null, at);
        /// <summary>Host input: finger up: pointer up to the pressed object, click if over its click handler, drop (bubbling) and end drag if dragging, exit.</summary>
        public static bool PointerUp(GameObject target, Vector2? at = null) => target != null && Act(Release, target, at);
        public static bool PointerUp(Vector2 at) => Act(Release, null, at);
        /// <summary>Host input: the finger lifts where it is, over the object it is over if a raycast still reaches it.</summary>
        public static bool PointerUp() => pointer != null && (pointer.pointerEnter != null ? PointerUp(pointer.pointerEnter, pointer.position) : PointerUp(pointer.position));

        /// <summary>Host input: down on target, framesBetween frames, up on it (a click). False when not reached.</summary>
        public static bool Tap(GameObject target, int framesBetween = 0)
        {
            if (!PointerDown(target)) { Release(null, pointer?.position ?? Vector2.zero); return false; }
            Frames(framesBetween);
            PointerUp(target);
            return true;
        }
        /// <summary>Host input: tap at screen point 'at' on whatever a raycast hits there.</summary>
        public static bool Tap(Vector2 at, int framesBetween = 0)
        {
            bool hit = PointerDown(at);
            Frames(framesBetween);
            PointerUp(at);
            return hit;
        }

        /// <summary>
        /// Host input: down on 'from', 'steps' moves along the line to 'to' (drag events; enter/exit on
        /// what a raycast hits at each point, 'to' at the last), up over 'to': drop on it (bubbling), end
        /// drag. framesBetween frames run between steps. False when 'from' or 'to' is not reached.
        /// </summary>
        public static bool Drag(GameObject from, GameObject to, int steps = 5, int framesBetween = 0) => to != null && Drag(from, ScreenPositionOf(to), to, steps, framesBetween);
        /// <summary>Host input: drag from 'from' to screen point 'to', released over the topmost object hit there.</summary>
        public static bool Drag(GameObject from, Vector2 to, int steps = 5, int framesBetween = 0) => Drag(from, to, null, steps, framesBetween);

        static bool Drag(GameObject from, Vector2 to, GameObject toObject, int steps, int framesBetween)
        {
            if (!PointerDown(from)) { Release(null, pointer?.position ?? Vector2.zero); return false; }
            Vector2 start = pointer.position;
            GameObject last = null;
            for (int i = 1, n = Math.Max(1, steps); i <= n; i++)
            {
                Frames(framesBetween);
                var p = Vector2.Lerp(start, to, (float)i / n);
                last = i == n && toObject != null ? Reach(toObject, p) : TopHit(p);
                Move(last, p);
            }
            Frames(framesBetween);
            Release(last, to);
            return toObject == null || last != null;
        }
    }
}
