// Stand-in for DOTween's update loop (DG.Tweening): EngineHost.Tick steps every live tween once a frame, Reset clears them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
                if (!t.Advance(dt)) tweens.Remove(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        // Calls the action on each tween of the target; gives their number.
        internal static int Each(UnityEngine.Object target, Action<Tween> action)
        {
            List<Tween> mine = tweens.FindAll(t => ReferenceEquals(t.target, target));
            mine.ForEach(action);
            return mine.Count;
        }

        internal static void Clear() { tweens.Clear(); }
    }
}
