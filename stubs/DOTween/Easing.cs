// Stand-in replacement for DOTween (Demigiant), written for this project: the ease functions
// (Robert Penner's equations, DOTween's Flash eases) as DG.Tweening.Core.Easing.EaseManager.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float HalfPi = (float)(Math.PI / 2), TwoPi = (float)(Math.PI * 2);

        /// <summary>The eased 0-1 factor (it may overshoot for Back and Elastic) for a time within a duration.</summary>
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
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : -0.5f * ((2 * x - 1) * (2 * x - 3) - 1);
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: y = x - 1; return y * y * y + 1;
                case Ease.InOutCubic: if (x < 0.5f) return 4 * x * x * x; y = 2 * x - 2; return 0.5f * (y * y * y + 2);
                case Ease.InQuart: return x * x * x * x;
                case Ease.OutQuart: y = x - 1; return -(y * y * y * y - 1);
                case Ease.InOutQuart: if (x < 0.5f) return 8 * x * x * x * x; y = 2 * x - 2; return -0.5f * (y * y * y * y - 2);
                case Ease.InQuint: return x * x * x * x * x;
                case Ease.OutQuint: y = x - 1; return y * y * y * y * y + 1;
                case Ease.InOutQuint: if (x < 0.5f) return 16 * x * x * x * x * x; y = 2 * x - 2; return 0.5f * (y * y * y * y * y + 2);
                case Ease.InExpo: return x == 0 ? 0 : (float)Math.Pow(2, 10 * (x - 1));
                case Ease.OutExpo: return x == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * x);
                case Ease.InOutExpo:
                    if (x == 0 || x == 1) return x;
                    return x < 0.5f ? 0.5f * (float)Math.Pow(2, 10 * (2 * x - 1)) : 0.5f * (2 - (float)Math.Pow(2, -10 * (2 * x - 1)));
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - x * x);
                case Ease.OutCirc: y = x - 1; return (float)Math.Sqrt(1 - y * y);
                case Ease.InOutCirc:
                    if (x < 0.5f) return -0.5f * ((float)Math.Sqrt(1 - 4 * x * x) - 1);
                    y = 2 * x - 2; return 0.5f * ((float)Math.Sqrt(1 - y * y) + 1);
                case Ease.InElastic: return x == 0 || x == 1 ? x : -Elastic(x - 1, s, period / duration, 0.3f);
                case Ease.OutElastic: return x == 0 || x == 1 ? x : ElasticOut(x, s, period / duration);
                case Ease.InOutElastic:
                    if (x == 0 || x == 1) return x;
                    y = 2 * x - 1;
                    return y < 0 ? -0.5f * Elastic(y, s, period / duration, 0.45f) : 0.5f * ElasticOut(y, s, period / duration, 0.45f) + 0.5f;
                case Ease.InBack: return x * x * ((s + 1) * x - s);
                case Ease.OutBack: y = x - 1; return y * y * ((s + 1) * y + s) + 1;
                case Ease.InOutBack:
                    s *= 1.525f; y = 2 * x;
                    if (y < 1) return 0.5f * (y * y * ((s + 1) * y - s));
                    y -= 2; return 0.5f * (y * y * ((s + 1) * y + s) + 2);
                case Ease.InBounce: return 1 - BounceOut(1 - x);
                case Ease.OutBounce: return BounceOut(x);
                case Ease.InOutBounce: return x < 0.5f ? (1 - BounceOut(1 - 2 * x)) * 0.5f : BounceOut(2 * x - 1) * 0.5f + 0.5f;
                case Ease.Flash: case Ease.InFlash: case Ease.OutFlash: case Ease.InOutFlash:
                    return FlashEase(easeType, time, duration, overshootOrAmplitude, period);
                default: return x; // Linear, and INTERNAL_Custom without a function
            }
        }

        // Penner's elastic wave for y <= 0 (the In side): amplitude a, period p as a fraction of the duration.
        static float Elastic(float y, float a, float p, float defaultPeriod)
        {
            if (p <= 0) p = defaultPeriod;
            float shift = a < 1 ? p / 4 : p / TwoPi * (float)Math.Asin(1 / a);
            if (a < 1) a = 1;
            return a * (float)Math.Pow(2, 10 * y) * (float)Math.Sin((y - shift) * TwoPi / p);
        }

        static float ElasticOut(float x, float a, float p, float defaultPeriod = 0.3f)
        {
            if (p <= 0) p = defaultPeriod;
            float shift = a < 1 ? p / 4 : p / TwoPi * (float)Math.Asin(1 / a);
            if (a < 1) a = 1;
            return a * (float)Math.Pow(2, -10 * x) * (float)Math.Sin((x - shift) * TwoPi / p) + 1;
        }

        static float BounceOut(float x)
        {
            const float k = 7.5625f, d = 2.75f;
            if (x < 1 / d) return k * x * x;
            if (x < 2 / d) { x -= 1.5f / d; return k * x * x + 0.75f; }
            if (x < 2.5f / d) { x -= 2.25f / d; return k * x * x + 0.9375f; }
            x -= 2.625f / d; return k * x * x + 0.984375f;
        }

        // DOTween's flashes: overshootOrAmplitude is the number of flashes, period (-1 to 1) how they
        // weigh towards the start (negative) or the end (positive).
        static float FlashEase(Ease ease, float time, float duration, float flashes, float period)
        {
            if (flashes <= 0) flashes = 1;
            int step = (int)Math.Ceiling(time / duration * flashes);
            float stepDuration = duration / flashes;
            time -= stepDuration * (step - 1);
            float dir = step % 2 != 0 ? 1 : -1;
            if (dir < 0) time -= stepDuration;
            float r = time * dir / stepDuration;
            switch (ease)
            {
                case Ease.InFlash: r = r * r; break;
                case Ease.OutFlash: r = -r * (r - 2); break;
                case Ease.InOutFlash: r *= 2; r = r < 1 ? 0.5f * r * r : -0.5f * ((r - 1) * (r - 3) - 1); break;
            }
            float weighted = 0, decimals = 0;
            if (period > 0)
            {
                float whole = (float)Math.Truncate(flashes);
                decimals = flashes - whole;
                if (whole % 2 > 0) decimals = 1 - decimals;
                decimals = decimals * step / flashes;
                weighted = r * (flashes - step) / flashes;
            }
            else if (period < 0)
            {
                period = -period;
                weighted = r * step / flashes;
            }
            r += (weighted - r) * period + decimals;
            return r > 1 ? 1 : r;
        }
    }
}
