// Stand-in for DOTween (DG.Tweening), written for this project: the Transform tweens the game's code calls.
// A tween moves its value from where it starts to its end over its duration, stepped by Engine.Step in
// scaled time (unscaled with SetUpdate(true)), eased, and calls OnComplete at the end. From() swaps the two
// ends at once, so the value jumps to the given one and tweens back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InBack, OutBack }

    public class Tween
    {
        private static readonly List<Tween> running = new List<Tween>();
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly float duration;
        private Vector3 start, end;
        private readonly Func<float, Vector3> shake;
        private float elapsed;
        private bool unscaled;
        private Ease ease;
        private Action onComplete;

        internal Tween(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, Func<float, Vector3> shake = null)
        {
            this.getter = getter;
            this.setter = setter;
            start = getter();
            this.end = end;
            this.duration = duration;
            this.shake = shake;
            running.Add(this);
        }

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tween From()
        {
            (start, end) = (end, getter());
            setter(start);
            return this;
        }

        public Tween SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal static void UpdateAll()
        {
            foreach (var t in running.ToArray()) t.Update();
        }

        private void Update()
        {
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Math.Min(1, elapsed / duration);
            const float s = 1.70158f;
            float eased = ease switch
            {
                Ease.InBack => t * t * ((s + 1) * t - s),
                Ease.OutBack => 1 + (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s),
                _ => t
            };
            setter(shake != null ? shake(t) : Vector3.Lerp(start, end, eased));
            if (t < 1) return;
            running.Remove(this);
            onComplete?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tween(() => target.position, v => target.position = v, endValue, duration);

        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            new Tween(() => target.position, v => target.position = v, new Vector3(target.position.x, endValue, target.position.z), duration);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) =>
            new Tween(() => target.localPosition, v => target.localPosition = v,
                new Vector3(target.localPosition.x, endValue, target.localPosition.z), duration);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tween(() => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(Vector3.one * endValue, duration);

        /// <summary>
        /// Turns the object to and fro about its rotation, up to strength degrees, vibrato times a second,
        /// dying down when fadeOut is set; randomness (up to 180 degrees) turns each swing off its axis.
        /// </summary>
        public static Tween DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            var rest = target.localRotation;
            var euler = Vector3.zero;
            return new Tween(() => euler, v => target.localRotation = rest * Quaternion.Euler(v), Vector3.zero, duration, t =>
            {
                float swing = (float)Math.Sin(t * duration * vibrato * Math.PI) * (fadeOut ? 1 - t : 1);
                var off = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * (randomness / 180);
                return t >= 1 ? Vector3.zero : Vector3.Scale(strength, Vector3.one + off) * swing;
            });
        }
    }
}
