// Stand-in for the DOTween library, which is not served here: a small working tween engine with the
// members the game calls. Tweens advance with the engine's frames, driven by a DontDestroyOnLoad
// behaviour of its own.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these eases exist in this stub; DOTween offers many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBounce, OutBack, OutExpo, InExpo }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal bool paused;
        TweenCallback onComplete;

        protected Tween() => DOTween.Add(this);

        // Moves the tween on by dt seconds; returns the time left over once it has finished, else -1.
        internal abstract float Advance(float dt);
        internal abstract void Rewind();
        // Whether a target of the tween has been destroyed, so that it is killed.
        internal abstract bool Lost { get; }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>
        /// Only a Sequence acts on loops in this stub: a Tweener runs once whatever is set, unlike
        /// DOTween, which repeats Tweeners as well.
        /// </summary>
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween Play()
        {
            paused = false;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void Complete() => onComplete?.Invoke();
    }

    public class Tweener : Tween
    {
        readonly Object target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float elapsed = -1;

        internal Tweener(Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override bool Lost => target == null;

        internal override void Rewind() => elapsed = -1;

        internal override float Advance(float dt)
        {
            if (elapsed < 0)
            {
                begin();
                elapsed = 0;
            }
            elapsed += dt;
            apply(Evaluate(Math.Min(elapsed / duration, 1)));
            return elapsed >= duration ? elapsed - duration : -1;
        }

        float Evaluate(float k)
        {
            switch (ease)
            {
                case Ease.OutQuad: return k * (2 - k);
                case Ease.OutBack: return 1 + 2.70158f * (k - 1) * (k - 1) * (k - 1) + 1.70158f * (k - 1) * (k - 1);
                case Ease.OutExpo: return k == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * k);
                case Ease.InExpo: return k == 0 ? 0 : (float)Math.Pow(2, 10 * (k - 1));
                case Ease.OutBounce:
                    if (k < 1 / 2.75f) return 7.5625f * k * k;
                    if (k < 2 / 2.75f) return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
                    if (k < 2.5f / 2.75f) return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
                    return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
                default: return k;
            }
        }
    }

    // Children run one after another, each starting from the value its target has when reached.
    public class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            children.Add(t);
            return this;
        }

        internal override bool Lost => children.Exists(c => c.Lost);

        internal override void Rewind()
        {
            index = 0;
            children.ForEach(c => c.Rewind());
        }

        internal override float Advance(float dt)
        {
            while (dt >= 0)
            {
                if (index == children.Count)
                {
                    if (loops > 0 && --loops == 0) return dt;
                    Rewind();
                }
                dt = children[index].Advance(dt);
                if (dt >= 0) index++;
            }
            return -1;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        class Driver : MonoBehaviour
        {
            void Update() => DOTween.Update(Time.deltaTime);
        }
        static Driver driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                driver = new GameObject("[DOTween]").AddComponent<Driver>();
                Object.DontDestroyOnLoad(driver);
            }
            tweens.Add(t);
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (t.Lost) tweens.Remove(t);
                else if (!t.paused && t.Advance(dt) >= 0)
                {
                    tweens.Remove(t);
                    t.Complete();
                }
            }
        }

        public static Sequence Sequence() => new Sequence();

        // The game kills without completing; complete=true is taken the same way.
        public static void KillAll(bool complete) => tweens.Clear();

        public static void PauseAll() => tweens.ForEach(t => t.paused = true);

        public static void PlayAll() => tweens.ForEach(t => t.paused = false);
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub starts from the x scale alone and sets all three axes to one value, where
        /// DOTween eases each axis from its own starting scale.
        /// </summary>
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(t, duration, () => from = t.localScale.x, k =>
            {
                float v = from + (endValue - from) * k;
                t.localScale = new Vector3(v, v, v);
            });
        }

        public static Tweener DOColor(this SpriteRenderer s, Color endValue, float duration) =>
            DOColor(s, () => s.color, c => s.color = c, endValue, duration);

        public static Tweener DOColor(this Image i, Color endValue, float duration) =>
            DOColor(i, () => i.color, c => i.color = c, endValue, duration);

        static Tweener DOColor(Object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            Color from = default;
            return new Tweener(target, duration, () => from = get(), k => set(new Color(
                from.r + (end.r - from.r) * k, from.g + (end.g - from.g) * k, from.b + (end.b - from.b) * k, from.a + (end.a - from.a) * k)));
        }
    }
}
