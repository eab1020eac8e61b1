// Small replacement for DOTween, written from this game's callers (src/), not from the library's code.
// Tweens run on scaled Time.deltaTime from a hidden DontDestroyOnLoad updater.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine, OutQuad }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        private readonly Object _target;
        private readonly Action<float> _apply;
        private readonly float _duration;
        private float _elapsed;
        private int _loops = 1, _loopsDone;
        private LoopType _loopType;
        private Ease _ease = Ease.OutQuad;
        private bool _active = true;

        internal Tween(Object target, float duration, Action<float> apply)
        {
            _target = target;
            _duration = duration;
            _apply = apply;
            TweenUpdater.Add(this);
        }

        internal bool IsActive() => _active;

        public Tween SetEase(Ease ease) { _ease = ease; return this; }

        public Tween SetLoops(int loops, LoopType loopType) // -1: endless
        {
            _loops = loops == 0 ? 1 : loops;
            _loopType = loopType;
            return this;
        }

        // Stops where it is; a killed tween never runs again.
        public void Kill() => _active = false;

        // Ends when the tween completes or is killed.
        public CustomYieldInstruction WaitForCompletion() => new WaitWhileActive(this);

        private float EndPosition() => _loopType == LoopType.Yoyo && _loops % 2 == 0 ? 0f : 1f;

        private void Apply(float position) => _apply(Evaluate(_ease, position));

        internal void Update(float deltaTime)
        {
            if (!_active) return;
            if (_target == null) { _active = false; return; }
            _elapsed += deltaTime;
            while (_elapsed >= _duration)
            {
                _loopsDone++;
                if (_duration <= 0f || (_loops > 0 && _loopsDone >= _loops))
                {
                    Apply(_loops < 0 ? 1f : EndPosition());  // endless only when duration is 0
                    _active = false;
                    return;
                }
                _elapsed -= _duration;
            }
            float p = _elapsed / _duration;
            Apply(_loopType == LoopType.Yoyo && _loopsDone % 2 == 1 ? 1f - p : p);
        }

        // The standard curves (Penner's equations), 0..1 to 0..1.
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
                default: return -t * (t - 2f); // OutQuad, DOTween's default
            }
        }

        private sealed class WaitWhileActive : CustomYieldInstruction
        {
            private readonly Tween _tween;
            public WaitWhileActive(Tween tween) { _tween = tween; }
            public override bool keepWaiting => _tween._active;
        }
    }

    // The hidden updater holds the running tweens, so Engine.Reset drops them with it.
    internal sealed class TweenUpdater : MonoBehaviour
    {
        private static TweenUpdater _instance;
        private readonly List<Tween> _tweens = new();

        internal static void Add(Tween tween)
        {
            if (_instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TweenUpdater>();
            }
            _instance._tweens.Add(tween);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in _tweens.ToArray()) tween.Update(dt);
            _tweens.RemoveAll(t => !t.IsActive());
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            // The start scale is read here, when DOScale is called, whereas DOTween reads it when
            // the tween first updates, so any change to localScale made in between is lost in this
            // stub.
            Vector3 from = target.localScale;
            return new Tween(target, duration, e => target.localScale = from + (endValue - from) * e);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            // As with DOScale, the starting alpha is taken at creation rather than on the tween's
            // first update as in DOTween.
            float from = target.alpha;
            return new Tween(target, duration, e => target.alpha = from + (endValue - from) * e);
        }
    }
}
