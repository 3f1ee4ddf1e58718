/*
 * Counts rubbing over a UI rect. Each frame while input is active, any pointer position that has
 * changed and lies inside the rect adds one to a progress value, and reaching targetValue fires
 * onAction once. On desktop it counts only while the pointer hovers with the left mouse button
 * held, and elsewhere every touch is checked. If targetEntity is set, rubbing counts only while
 * that item is the active inventory item.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class RubListenner : Element, IPointerEnterHandler, IPointerExitHandler
{
    public float targetValue = 100f;

    [Tooltip("Optional")]
    public Entity targetEntity;

    [Space(5f)]
    public UnityEvent onAction = new UnityEvent();

    [Header("OnAction")]
    public bool disableTouch;

    [Header("DEBUG")]
    [SerializeField]
    private float value;
    [SerializeField]
    private bool hover;

    /// <summary>
    /// Progress from 0 to 1. For example, value 25 with targetValue 100 gives 0.25.
    /// </summary>
    public float Percent => Mathf.Clamp01(value / targetValue);

    /// <summary>
    /// Last checked screen position. A pointer that doesn't move adds nothing, so progress needs
    /// movement.
    /// </summary>
    private Vector2 prevPos;

    private void Action()
    {
        // Optionally stops further touches on this element once the action fires.
        if (disableTouch && adapter.touchable != null) adapter.touchable.touchable = false;
        onAction.Invoke();
    }
    
    private void Check(Vector2 screenPos)
    {
        if (screenPos != prevPos)
        {
            prevPos = screenPos;

            // The hit test uses the GUI camera from GUIManager.
            if (RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), screenPos, GameObjectSingleton<GUIManager>.Inst.camera))
            {
                // Counting stops at the target, so Action runs only once per fill.
                if (value < targetValue)
                {
                    value++;

                    if (value >= targetValue) Action();
                }
            }
        }
    }
    
    private void Update()
    {
        // With no target entity, rubbing always counts.
        var condition = !targetEntity;

        if (!condition)
        {
            if (GameObjectSingleton<InventoryManager>.Inst.IsActiveItemEquals((InventoryItem)targetEntity)) condition = true;
        }
        
        if (condition)
        {
            if (Const.IS_DESKTOP)
            {
                if (hover && Input.GetKey(KeyCode.Mouse0))
                {
                    Check(Input.mousePosition);
                }
            }
            else
            {
                foreach (var touch in Input.touches)
                {
                    Check(touch.position);
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hover = true;
    }
    
    public void OnPointerExit(PointerEventData eventData)
    {
        hover = false;
    }
}
