// Stand-in replacement for DOTween (Demigiant), written for this project: the ease functions
// (Robert Penner's equations) as DG.Tweening.Core.Easing.EaseManager.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float HalfPi = (float)(Math.PI / 2);

        /// <summary>The eased 0-1 factor (it may overshoot for Back) for a time within a duration.</summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (easeType == Ease.INTERNAL_Custom && customEase != null) return customEase(time, duration, overshootOrAmplitude, period);
            if (duration <= 0 || easeType == Ease.INTERNAL_Zero) return 1;
            float x = time / duration, s = overshootOrAmplitude, y;
            if (x < 0) x = 0; else if (x > 1) x = 1;
            switch (easeType)
            {
                case Ease.Unset: return DOTween.defaultEaseType == Ease.Unset ? x : Evaluate(DOTween.defaultEaseType, customEase, time, duration, overshootOrAmplitude, period);
                case Ease.InSine: return 1 - (float)Math.Cos(x * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(x * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * x) - 1);
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return -x * (x - 2);
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: y = x - 1; return y * y * y + 1;
                case Ease.InBack: return x * x * ((s + 1) * x - s);
                case Ease.OutBack: y = x - 1; return y * y * ((s + 1) * y + s) + 1;
                default: return x; // Linear, and INTERNAL_Custom without a function
            }
        }
    }
}
