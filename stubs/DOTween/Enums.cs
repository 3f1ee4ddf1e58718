// Stand-in replacement for DOTween (Demigiant), written for this project: the enums and delegates
// the game names (Ease, LoopType, RotateMode, LogBehaviour, TweenCallback ...), in the namespaces
// real DOTween keeps them in.
namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>A custom ease: returns the eased 0-1 factor for a time inside a duration.</summary>
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InCubic, OutCubic,
        InBack, OutBack, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum AutoPlay { AutoPlaySequences, AutoPlayTweeners, All }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }

    /// <summary>Returned by DOTween.Init as in DOTween.</summary>
    public interface IDOTweenInit
    {
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The kinds of animation a DOTweenAnimation component can build (DOTween Pro).</summary>
    public enum DOTweenAnimationType
    {
        None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade, Text
    }

    internal enum UpdateMode { Update, Goto }
}
