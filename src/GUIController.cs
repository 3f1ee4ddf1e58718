/*
 * Holds Inspector-assigned references to the menu, dialog, loading, debug and ads panels, the four
 * scenes and the camera as public fields, with no methods of its own.
 */
using UnityEngine;

public class GUIController : MonoBehaviour
{
    [Header("Panels")]
    public MenuPanel menuPanel;
    public BlockTouchPanel blockTouchPanel;
    public DialogController dialogController;
    public LoadingPanel loadingPanel;
    public RectTransform developPanel;
    public DebugPanel debugPanel;
    public AdsPanel adsPanel;
    [Header("Scenes")]
    public MainMenuScene mainMenu;
    public StagesScene stages;
    public LevelsScene levels;
    public GameScene gameScene;
    [Header("Other")]
    public Camera camera;
    /// <summary>
    /// An array, so any number of canvases' raycasters can be assigned.
    /// </summary>
    public UnityEngine.UI.GraphicRaycaster[] graphicRaycasters;
}
