/*
 * Each frame, clamps this element's anchored position to the bounds rectangle, measured from the
 * bounds' own anchored position.
 */
using UnityEngine;

public class PositionBounds : Touchable
{
    public RectTransform bounds;

    public void SetBounds(RectTransform rectTransform)
    {
        bounds = rectTransform;
    }

    private void Update()
    {
        if (bounds)
        {
            Vector2 anchoredPosition = rect.anchoredPosition;
            // bounds.rect is relative to the bounds' pivot. Shifting into that space, clamping,
            // and shifting back keeps the element inside the rectangle when both share a parent.
            anchoredPosition -= bounds.anchoredPosition;
            Rect boundsRect = bounds.rect;
            anchoredPosition.x = Mathf.Clamp(anchoredPosition.x, boundsRect.x, boundsRect.xMax);
            anchoredPosition.y = Mathf.Clamp(anchoredPosition.y, boundsRect.y, boundsRect.yMax);
            anchoredPosition += bounds.anchoredPosition;
            this.rect.anchoredPosition = anchoredPosition;
        }
    }
}
