/*
 * Filters UI raycasts so the element receives pointer input only while touchable, and optionally
 * only inside a separate RectTransform region or the shape of a 2D collider.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Serialization;

[DisallowMultipleComponent]
public class Touchable : Element, ICanvasRaycastFilter {
    /// <summary>
    /// Serialized but hidden, so it is changed through the touchable property, which keeps the
    /// graphic's raycast target in sync.
    /// </summary>
    [SerializeField, HideInInspector]
    private bool _touchable = true;
    
    // raycast accuracy properties
    public bool touchCollider;
    public RectTransform touchRegion;
    
    // properties
    public bool touchable {
        get { return _touchable; }
        set {
            _touchable = value;
            if (adapter.graphic) {
                adapter.graphic.raycastTarget = value;
            }
        }
    }
    
    // methods
    public void EnableTouch() { touchable = true; }
    public void DisableTouch() { touchable = false; }

    /// <summary>
    /// touchRegion takes precedence over touchCollider, and with neither, every point is accepted.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        if (touchable) {
            if (touchRegion) {
                return RectTransformUtility.RectangleContainsScreenPoint(touchRegion, sp, eventCamera);
            } else if (touchCollider) {
                Vector3 pos = Vector3.zero;
                bool overlaps = RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, sp, eventCamera, out pos);
                if (overlaps) {
                    // Needs a Collider2D on the same object whenever touchCollider is set and no
                    // touchRegion is assigned.
                    overlaps = GetComponent<Collider2D>().OverlapPoint(pos);
                }
                        
                return overlaps;
            }

            return true;
        }
        
        return false;
    }
}
