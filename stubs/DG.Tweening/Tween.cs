// Stands in for DOTween (tweens, tweeners and sequences).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A span of time with an end callback; as an interval or callback it moves nothing.</summary>
    public class Tween
    {
        private float m_Elapsed;
        private bool m_Started;

        internal float duration;
        /// <summary>
        /// Tweens default to linear easing here, whereas DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal readonly int frame = Time.frameCount;
        internal bool dead;
        public TweenCallback onComplete;

        internal Tween(float duration)
        {
            this.duration = duration;
        }

        internal virtual bool TargetGone
        {
            get { return false; }
        }

        /// <summary>Tweens play once made; kept for callers.</summary>
        public Tween Play()
        {
            return this;
        }

        internal virtual void Begin()
        {
        }

        internal virtual void Apply(float k)
        {
        }

        /// <summary>Runs dt seconds; returns the time left over once complete, or -1 while running.</summary>
        internal virtual float Advance(float dt)
        {
            if (!m_Started)
            {
                m_Started = true;
                Begin();
            }
            m_Elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(m_Elapsed / duration, 1f);
            // Only InCirc and OutCirc are shaped here, and every other Ease value moves linearly,
            // unlike DOTween, which applies each curve.
            Apply(ease == Ease.InCirc ? 1f - (float)Math.Sqrt(1f - t * t)
                : ease == Ease.OutCirc ? (float)Math.Sqrt(1f - (t - 1f) * (t - 1f)) : t);
            if (m_Elapsed < duration)
            {
                return -1f;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return m_Elapsed - duration;
        }
    }

    /// <summary>Moves one Vector3 of a transform from its value at the start to an end value.</summary>
    public sealed class Tweener : Tween
    {
        private readonly Transform m_Target;
        private readonly Func<Vector3> m_Get;
        private readonly Action<Vector3> m_Set;
        private readonly Vector3 m_To;
        private Vector3 m_From;

        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration) : base(duration)
        {
            m_Target = target;
            m_Get = get;
            m_Set = set;
            m_To = to;
        }

        internal override bool TargetGone
        {
            get { return m_Target == null; }
        }

        internal override void Begin()
        {
            m_From = m_Get();
        }

        internal override void Apply(float k)
        {
            m_Set(m_From + (m_To - m_From) * k);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    /// <summary>Plays its parts one after another, then calls onComplete.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> m_Parts = new List<Tween>();
        private int m_Index;

        internal Sequence() : base(0f)
        {
        }

        internal override bool TargetGone
        {
            get { return m_Parts.Exists(p => p.TargetGone); }
        }

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            m_Parts.Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tween(interval));
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Append(new Tween(0f) { onComplete = callback });
        }

        internal override float Advance(float dt)
        {
            for (; m_Index < m_Parts.Count; m_Index++)
            {
                dt = m_Parts[m_Index].Advance(dt);
                if (dt < 0f)
                {
                    return -1f;
                }
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return dt;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => target.position, v => target.position = v, endValue, duration));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration));
        }
    }
}
