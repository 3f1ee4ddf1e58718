/*
 * Handles the back and settings buttons, and shows or hides the menu only through CanvasGroup
 * alpha, leaving raycast blocking and interactivity unchanged.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    public void OnClickBackButton()
    {
        GameObjectSingleton<Managers.SceneManager>.Inst.OnBackButtonPressed();
    }

    public void OnClickSettingsButton()
    {
        GameObjectSingleton<DialogManager>.Inst.ShowSettingsDialog("null");
    }

    public void Show()
    {
        if (canvasGroup.alpha < 1f) canvasGroup.alpha = 1f;
    }
    public void Hide()
    {
        if (canvasGroup.alpha > 0f) canvasGroup.alpha = 0f;
    }

}
