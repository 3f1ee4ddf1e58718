/*
 * Fades the alpha of an Image or CanvasGroup along with a RubListenner's progress, going from the
 * alpha read at Awake toward targetValue. Awake fills in missing references from this object and
 * its adapter, and it throws if neither an image nor a canvas group is found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RubListenner))]
[RequireComponent(typeof(Image))]
public class RubListennerAlphaModifier : Element
{
    [Tooltip("Leave Empty for Default")]
    public RubListenner rubListenner;
    [Tooltip("Leave Empty for Default")]
    public Image targetImage;
    [Tooltip("Leave Empty for Default")]
    public CanvasGroup targetCanvasGroup;
    [Space]
    public float targetValue = 1f;

    private float startValue;
    private bool isComplete;
    
    private void Awake()
    {
        if (!rubListenner) rubListenner = GetComponent<RubListenner>();
        if (!targetImage) targetImage = adapter.image;
        // An image takes priority over a canvas group. The group is only fetched when there is no
        // image.
        if (!targetImage && !targetCanvasGroup) targetCanvasGroup = adapter.canvasGroup;
        if (!targetImage && !targetCanvasGroup) throw new ArgumentNullException("RubListennerAlphaModifier", "image and canvasGroup == null");

        // The starting alpha comes from whichever target is in use.
        startValue = targetImage ? targetImage.color.a : targetCanvasGroup.alpha;
    }

    private void Update()
    {
        var percent = rubListenner.Percent;

        // Full progress sets targetValue once; after that the alpha is left as it was last set.
        if (!isComplete)
        {
            // This is set before the alpha is written, so the frame that reaches full progress
            // still writes targetValue.
            isComplete = percent >= 1;
            float curValue;

            // Gives the same result as the general formula when fading from 0 to 1.
            if (startValue == 0f && targetValue == 1f) // optimized
            {
                curValue = percent;
            }
            else
            {
                // Linear interpolation. For example, start 0.2, target 1 and percent 0.5 give 0.6.
                curValue = startValue + (targetValue - startValue) * percent;
            }

            if (targetImage)
            {
                var color = targetImage.color;
                color.a = curValue;
                targetImage.color = color;
            }
            else
            {
                targetCanvasGroup.alpha = curValue;
            }
        }
    }
}
