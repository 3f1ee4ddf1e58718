/*
 * Runs the first loading screen. It starts analytics, keeps its parent object alive across scene
 * loads and plays the banner show animation on the third Update. It loads scene index 1
 * asynchronously in OnShowed and destroys its parent in OnHided.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    public CanvasGroup loadingPanelGroup;
    public DOTweenAnimation loadingBgAnimation;
    public DOTweenAnimation loadingBannerAnimation;
    private int frame;

    private void Awake()
    {
        GameObjectSingleton<AnalyticsManager>.Inst.Init();
        GameObjectSingleton<AnalyticsManager>.Inst.BeginLogEvent("ActiveScene_Loading");
    }

    private void Start()
    {
        // Keeping the parent alive lets the loading cover stay up while the next scene loads, and
        // Destroy removes it afterwards.
        GameObject.DontDestroyOnLoad(transform.parent);
        try
        {
            GameObjectSingleton<AnalyticsManager>.Inst.SetKey("_Crashlytics_Init", "OK");
            GameObjectSingleton<AnalyticsManager>.Inst.SetKey("App_Status", "Loading");
        }
        catch (System.Exception e)
        {
            GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("[Error] LoadingScene.Start", new string[] { "message", "Crashlytics maybe not initialized", "exception", e.ToString() });
        }
    }

    public void Show()
    {
        loadingBannerAnimation.DOPlayById("Show");
    }
    public void Hide()
    {
        loadingBgAnimation.DOPlayById("Hide");
        loadingBannerAnimation.DOPlayById("Hide");
    }

    public void OnShowed()
    {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(1);
    }
    public void OnHided()
    {
        Destroy();
    }

    public void Destroy()
    {
        GameObject.Destroy(transform.parent.gameObject);
    }

    private void Update()
    {
        // Counts Update calls 0, 1 and 2, shows on the third call, then stops counting.
        if (frame < 3)
        {
            if (frame == 2) Show();//prevent fps gaps

            ++frame;
        }
    }

}
