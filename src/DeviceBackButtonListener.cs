/*
 * Each frame, turns an Escape press into the scene manager's back action plus a click sound,
 * ignoring it while the loading panel is active.
 */
using UnityEngine;

public class DeviceBackButtonListener : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GUIManager.Inst.controller.loadingPanel.IsActive) return;
            Managers.SceneManager.Inst.OnBackButtonPressed();
            SFXManager.Inst.PlayGUIClick();
        }
    }
}
