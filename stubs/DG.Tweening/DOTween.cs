// Stands in for DOTween (the tween engine, driven by the headless frame loop).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InCirc,
        OutCirc
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_Live = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            s_Live.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            s_Live.Remove(tween);
        }

        /// <summary>
        /// Called by the player loop once a frame after Update: runs every tween made before this
        /// frame dt seconds and drops the finished ones and those whose target is destroyed.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Tween tween in s_Live.ToArray())
            {
                try
                {
                    tween.dead = tween.frame < Time.frameCount && (tween.TargetGone || tween.Advance(dt) >= 0f);
                }
                catch (Exception e)
                {
                    tween.dead = true;
                    Debug.LogError(e);
                }
            }
            s_Live.RemoveAll(t => t.dead);
        }
    }
}
