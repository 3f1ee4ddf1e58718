/*
 * A pressable element that opens the shared on-screen keyboard beside itself, handing it this
 * button's password and the events to run on success. Awake caches the keyboard and configures it
 * once, and each pointer press can reconfigure it before positioning and showing it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class KeyboardButton : Touchable, IPointerDownHandler
{
    [Header("PASSWORD")] 
    public string password;

    [Space(5f)] 
    public UnityEvent onSuccess = new UnityEvent();

    [Space(5f)] 
    public bool resetOnShow;
    public Vector2 iconOffset;
    public Vector3 keyboardScale;

    private Keyboard keyboard;

    private void Awake()
    {
        // The keyboard is reached through the GUIManager singleton, so every KeyboardButton gets
        // the same instance; resetOnShow re-applies this button's password just before showing.
        keyboard = GameObjectSingleton<GUIManager>.Inst.controller.gameScene.guiPanel.keyboard;
        
        ResetKeyboard();
    }

    private void ResetKeyboard()
    {
        keyboard.Reset();
        keyboard.Set(password, onSuccess);

        // A zero vector counts as unset in the inspector and gets a default.
        if (iconOffset == Vector2.zero)
        {
            iconOffset = new Vector2(-0.5f, 0.5f);
        }

        if (keyboardScale == Vector3.zero)
        {
            keyboardScale = new Vector3(0.1f, 0.1f, 1f);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (resetOnShow)
        {
            ResetKeyboard();
        }

        // The base class worldPos goes to screen space, then into the local space of the keyboard
        // group's parent, the space the keyboard is placed in.
        Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(eventData.pressEventCamera, worldPos);

        Vector2 iconPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            GameObjectSingleton<GUIManager>.Inst.controller.gameScene.guiPanel.keyboard.keyboardGroup.transform
                .parent as RectTransform,
            screenPos,
            eventData.pressEventCamera,
            out iconPos);

        // With the default offset, a local point (100, 50) becomes (99.5, 50.5).
        iconPos += iconOffset;
        keyboard.Show(this, iconPos, keyboardScale);
    }
}
