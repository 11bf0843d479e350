// Stand-in for the DOTween tween library (not served): a small working replacement with the members the scripts
// call. Tweens move, turn, scale, fade and fill over time; an updater object kept across scenes steps them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two eases exist here: OutQuad, the enum default as in DOTween, and Linear. DOTween's
    /// Ease has many more.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        Linear
    }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete, onUpdate;
        internal Ease ease;
        internal bool unscaled;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween OnUpdate(TweenCallback action)
        {
            onUpdate = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>true: runs in unscaled time, so also while timeScale is 0.</summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public YieldInstruction WaitForCompletion() => new Completion { tween = this };

        class Completion : YieldInstruction
        {
            internal Tween tween;

            internal override bool keepWaiting => tween.target && tween.elapsed < tween.duration;
        }

        /// <summary>Returns false once the tween is over: its target is gone or its time is up.</summary>
        internal bool Step()
        {
            if (!target)
                return false;
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float k = Math.Min(1, elapsed / duration);
            apply(ease == Ease.Linear ? k : k * (2 - k));
            onUpdate?.Invoke();
            if (k < 1)
                return true;
            onComplete?.Invoke();
            return false;
        }
    }

    class TweenUpdater : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (var t in tweens.ToArray())
                if (!t.Step())
                    tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Tween To(Object target, float duration, Action<float> apply)
        {
            var updater = Object.FindObjectOfType<TweenUpdater>();
            if (!updater)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<TweenUpdater>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply };
            updater.tweens.Add(tween);
            return tween;
        }

        static Tween Part(Transform t, bool scale, int axis, float to, float duration)
        {
            // Here, as in the other shortcuts, the start value is taken when the tween is created;
            // DOTween takes it when the tween starts playing.
            float from = (scale ? t.localScale : t.localPosition)[axis];
            return To(t, duration, k =>
            {
                var v = scale ? t.localScale : t.localPosition;
                v[axis] = from + (to - from) * k;
                if (scale)
                    t.localScale = v;
                else
                    t.localPosition = v;
            });
        }

        public static Tween DOLocalMoveX(this Transform t, float to, float duration) => Part(t, false, 0, to, duration);
        public static Tween DOLocalMoveY(this Transform t, float to, float duration) => Part(t, false, 1, to, duration);
        public static Tween DOScaleX(this Transform t, float to, float duration) => Part(t, true, 0, to, duration);
        public static Tween DOScaleY(this Transform t, float to, float duration) => Part(t, true, 1, to, duration);
        public static Tween DOScaleZ(this Transform t, float to, float duration) => Part(t, true, 2, to, duration);

        public static Tween DOMove(this Transform t, Vector3 to, float duration)
        {
            var from = t.position;
            return To(t, duration, k => t.position = Vector3.Lerp(from, to, k));
        }

        public static Tween DOScale(this Transform t, Vector3 to, float duration)
        {
            var from = t.localScale;
            return To(t, duration, k => t.localScale = Vector3.Lerp(from, to, k));
        }

        public static Tween DOScale(this Transform t, float to, float duration) => t.DOScale(new Vector3(to, to, to), duration);

        public static Tween DORotate(this Transform t, Vector3 to, float duration)
        {
            Quaternion from = t.rotation, end = Quaternion.Euler(to);
            return To(t, duration, k => t.rotation = Quaternion.Lerp(from, end, k));
        }

        public static Tween DOLocalRotate(this Transform t, Vector3 to, float duration)
        {
            Quaternion from = t.localRotation, end = Quaternion.Euler(to);
            return To(t, duration, k => t.localRotation = Quaternion.Lerp(from, end, k));
        }

        public static Tween DOFade(this Image image, float to, float duration)
        {
            float from = image.color.a;
            return To(image, duration, k => image.color.a = from + (to - from) * k);
        }

        public static Tween DOFillAmount(this Image image, float to, float duration)
        {
            float from = image.fillAmount;
            return To(image, duration, k => image.fillAmount = from + (to - from) * k);
        }
    }
}
