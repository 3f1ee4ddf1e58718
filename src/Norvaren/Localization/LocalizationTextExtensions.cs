/*
 * Shrinks a non-wrapping Text along X so that it fits its rect, and restores the X scale to 1 when
 * it already fits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvaren.Localization
{
    public static class LocalizationTextExtensions
    {
        public static void AdjustScaleToPrefferdWidth(this Text text, bool resetScaleBefore = false)
        {
            if (resetScaleBefore)
            {
                text.ResetScaleX();
            }

            //если текст переносится и не помещается по ширине - сжать его по X
            if (text.horizontalOverflow != HorizontalWrapMode.Wrap &&
                //сильно ли перешли за нужный текущий размер
                text.preferredWidth > ((RectTransform)text.transform).sizeDelta.x)
            {
                // Uses sizeDelta.x as the available width. For example, width 100 and preferred
                // 125 give a scale of 0.8.
                float scale = ((RectTransform)text.transform).sizeDelta.x / text.preferredWidth;
                var localScale = text.transform.localScale;
                localScale.x = scale;
                text.transform.localScale = localScale;
            }
            else if (resetScaleBefore == false && text.transform.localScale.x != 1)
            {
                text.ResetScaleX();
            }
        }

        public static void ResetScaleX(this Text text)
        {
            var localScale = text.transform.localScale;
            localScale.x = 1;
            text.transform.localScale = localScale;
        }
    }
}
