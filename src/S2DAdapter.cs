/*
 * Holds serialized references from one object to its Element and to sibling UI, audio, event and
 * DOTween components, exposing each through a read-write property so other code reaches them in
 * one place. The typed views of the element and the has-flags are derived from the single _element
 * field rather than stored separately.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// These attributes let the component run in edit mode as well as play mode and prevent a second
/// copy on the same GameObject.
/// </summary>
[ExecuteInEditMode, DisallowMultipleComponent]
public class S2DAdapter : MonoBehaviour {
	
	[SerializeField] private Element _element = null;
	[SerializeField] private CanvasRenderer _canvasRenderer = null;
	[SerializeField] private Graphic _graphic = null;
	[SerializeField] private Image _image = null;
	[SerializeField] private CanvasGroup _canvasGroup = null;
	[SerializeField] private AudioSource _audio = null;
	[SerializeField] private Events _events = null;

	[SerializeField] private DOTweenAnimation _animation;
	[SerializeField] private DOTweenAnimation[] _animations;

	public Element element { get { return _element; } set { _element = value; } }
	/// <summary>
	/// Each typed view uses an as-cast, so it returns the element when it is that type or a
	/// subtype, and null otherwise.
	/// </summary>
	public Touchable touchable { get { return _element as Touchable; } }
	public Entity entity { get { return _element as Entity; } }
	public InventoryItem item { get { return _element as InventoryItem; } }

	/// <summary>
	/// Unlike the casts above, these flags compare the exact runtime type, so an element of a
	/// derived type makes hasElement false even though element is set.
	/// </summary>
	public bool hasElement { get { return element && element.GetType() == typeof(Element); } }
	public bool hasTouchable { get { return element && element.GetType() == typeof(Touchable); } }
	public bool hasEntity { get { return element && element.GetType() == typeof(Entity); } }
	public bool hasItem { get { return element && element.GetType() == typeof(InventoryItem); } }

	public CanvasRenderer canvasRenderer { get { return _canvasRenderer; } set { _canvasRenderer = value; } }
	public Graphic graphic { get { return _graphic; } set { _graphic = value; } }
	public Image image { get { return _image; } set { _image = value; } }
	public Sprite imageSprite { get { if (!image) { return null; } return image.sprite; } set { image.sprite = value; } }
	public CanvasGroup canvasGroup { get { return _canvasGroup; } set { _canvasGroup = value; } }
	public AudioSource audio { get { return _audio; } set { _audio = value; } }
	public Events events { get { return _events; } set { _events = value; } }
	public DOTweenAnimation animation { get { return _animation; } set { _animation = value; } }
	public DOTweenAnimation[] animations { get { return _animations; } set { _animations = value; } }
}
