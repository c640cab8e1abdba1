// Stand-in for DOTween Pro's DOTweenAnimation component (the plug-in is not served here): the tween set up in the inspector,
// made on its own transform at Start (playing at once with autoPlay) or when first played, and played forwards or backwards.
using UnityEngine;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public Core.DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public float duration = 1, delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative, autoPlay = true, autoKill = true;

        Tween tween;

        void Start() { if (tween == null) CreateTween(); }

        void OnDestroy() { if (tween != null && tween.active) tween.Kill(); }

        void CreateTween()
        {
            Transform t = transform;
            switch (animationType)
            {
                case Core.DOTweenAnimationType.Move: tween = t.DOMove(endValueV3, duration); break;
                case Core.DOTweenAnimationType.LocalMove: tween = t.DOLocalMove(endValueV3, duration); break;
                case Core.DOTweenAnimationType.Rotate: tween = t.DORotate(endValueV3, duration); break;
                case Core.DOTweenAnimationType.LocalRotate: tween = t.DOLocalRotate(endValueV3, duration); break;
                case Core.DOTweenAnimationType.Scale: tween = t.DOScale(endValueV3, duration); break;
                default: return;
            }
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
            if (isRelative) tween.SetRelative();
            tween.autoKill = autoKill;
            if (!autoPlay) tween.Pause();
        }

        public void DOPlayForward()
        {
            if (tween == null) CreateTween();
            tween?.PlayForward();
        }

        public void DOPlayBackwards()
        {
            if (tween == null) CreateTween();
            tween?.PlayBackwards();
        }
    }
}
