/*
 * Shows a frames-per-second readout in the required Text. A coroutine that is started on enable
 * and stopped on disable counts frames over real-time windows of frequency seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FPSCounter: MonoBehaviour
{
    public float frequency = 0.2f;
    public int FramesPerSec { get; protected set; }

    private Text guiText;
    private Coroutine fpsCoroutine;

    void Start()
    {
        guiText = GetComponent<Text>();
    }

    void OnEnable()
    {
        fpsCoroutine = StartCoroutine(FPS());
    }

    void OnDisable()
    {
        if (fpsCoroutine != null)
        {
            StopCoroutine(fpsCoroutine);
            fpsCoroutine = null;
        }
    }

    IEnumerator FPS()
    {
        while (true)
        { 
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            // Real-time waiting ignores Time.timeScale. The span is measured again because the
            // wait can overshoot. For example, 12 frames over 0.2 s gives 60.
            yield return new WaitForSecondsRealtime(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            guiText.text = string.Format("{0} fps", FramesPerSec.ToString());
        }
    }
}
