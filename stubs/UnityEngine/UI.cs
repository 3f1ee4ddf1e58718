// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): canvases, canvas groups and renderers,
// sprites, textures, materials, shaders, sprite renderers, cameras, RectTransformUtility, and
// the UI components (Graphic, Image, Text, Selectable, Button, GraphicRaycaster): plain state that
// reads back, no renderer and no layout.
// Screen space is world space: cameras and RectTransformUtility map points one to one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1 }
    public enum HorizontalWrapMode { Wrap }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder;
        public bool overrideSorting;
        public Camera worldCamera;
        public float referencePixelsPerUnit = 100f;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
    }

    /// <summary>Its alpha multiplies the alpha of the graphics below; blocksRaycasts false stops raycasts (EventSystem).</summary>
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
    }

    public sealed class CanvasRenderer : Component
    {
        public bool cull;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    /// <summary>Sprite data without pixels; `new Sprite { name = .. }` is a 100x100 placeholder.</summary>
    public sealed class Sprite : Object
    {
        Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        float m_PixelsPerUnit = 100f;

        public Rect rect => m_Rect;
        public float pixelsPerUnit => m_PixelsPerUnit;

        /// <param name="pivot">normalized (0..1), as in Unity</param>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => Create(texture, rect, pivot, pixelsPerUnit, 0, 0, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, int meshType, Vector4 border) =>
            new Sprite { m_Rect = rect, m_PixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };

        /// <summary>A placeholder sprite of that size in pixels, with its own texture (stand-in for art assets).</summary>
        public static Sprite Create(string name, float width = 100f, float height = 100f, float pixelsPerUnit = 100f)
        {
            var tex = new Texture2D((int)width, (int)height) { name = name };
            var s = Create(tex, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
            s.name = name;
            return s;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>The stand-in has every shader: one object per name.</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>A camera that maps world to screen one to one (screen = world).</summary>
    public sealed class Camera : Behaviour
    {
        Matrix4x4? m_Projection;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Until set, the orthographic projection Unity computes from orthographicSize, aspect and the clip planes.</summary>
        public Matrix4x4 projectionMatrix
        {
            get => m_Projection ?? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
            set => m_Projection = value;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    /// <summary>Screen points map to world points one to one (no camera projection); a point is cast along z onto the rect's plane.</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Vector3 normal = rect.rotation * Vector3.back, origin = rect.position;
            if (Mathf.Abs(normal.z) < 1e-6f) return false;
            float z = origin.z - (normal.x * (screenPoint.x - origin.x) + normal.y * (screenPoint.y - origin.y)) / normal.z;
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect != null && ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        public static Material defaultGraphicMaterial => defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>The nearest active and enabled Canvas above (or on) this object.</summary>
        public Canvas canvas => GetComponentsInParent<Canvas>().FirstOrDefault(c => c.isActiveAndEnabled);

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        public float alphaHitTestMinimumThreshold;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
        public float pixelsPerUnit => (overrideSprite != null ? overrideSprite.pixelsPerUnit : 100f) / (canvas != null ? canvas.referencePixelsPerUnit : 100f);

        /// <summary>Sizes the rect to the sprite's pixel size (anchors collapsed), as Unity does.</summary>
        public override void SetNativeSize()
        {
            var s = overrideSprite;
            if (s == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(s.rect.width / pixelsPerUnit, s.rect.height / pixelsPerUnit);
        }

        /// <summary>Sprites carry no pixels here: a threshold above 1 rejects every point, any other passes.</summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => alphaHitTestMinimumThreshold <= 1f;
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public int fontSize = 14;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        string[] Lines => m_Text.Replace("\r", "").Split('\n');
        /// <summary>A plain estimate (no font metrics): the longest line's characters times half the font size.</summary>
        public virtual float preferredWidth => Lines.Max(l => l.Length) * fontSize * 0.5f;
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        /// <summary>Interactable and no enabled CanvasGroup above (up to one that ignores its parents) turns interaction off.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    /// <summary>Raycasts its canvas's graphics (EventSystem decides the hits); disabling it stops input to them.</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get
            {
                var c = GetComponent<Canvas>();
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null) return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }
    }
}
