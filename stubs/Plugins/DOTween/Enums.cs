// Stand-in for DOTween's enums Ease, LoopType and RotateMode (the plug-in is not served here), with the easing curves the scripts use.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine, OutQuad, InOutBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    static class EaseCurve
    {
        // t in 0..1 -> eased 0..1 (Robert Penner's equations, as DOTween uses them).
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    t *= 2;
                    if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
                    t -= 2;
                    return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                default: return t;
            }
        }
    }
}
