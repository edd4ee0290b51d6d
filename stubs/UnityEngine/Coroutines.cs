// Stand-in for Unity's engine (UnityEngine): coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float time;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;
        /// <summary>
        /// Ends by ticked time here, the same clock as WaitForSeconds, where Unity waits real time
        /// unaffected by timeScale.
        /// </summary>
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        // Runs up to the next wait; a yielded IEnumerator runs nested, at once.
        private static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Console.Error.WriteLine(e); break; }
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested && !(nested is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                co.frame = EngineHost.frame;
                co.time = Time.time;
                return;
            }
            co.done = true;
            running.Remove(co);
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame || endOfFrame) return co.wait is WaitForEndOfFrame && endOfFrame;
            if (co.wait is Coroutine inner) return inner.done;
            if (EngineHost.frame <= co.frame) return false;
            if (co.wait is WaitForSeconds w) return Time.time >= co.time + w.seconds;
            return !(co.wait is CustomYieldInstruction c) || !c.keepWaiting;
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == null) Stop(co.owner);
                else if (!co.done && Ready(co, endOfFrame)) Step(co);
        }

        internal static void Stop(Component owner) => running.RemoveAll(co => ReferenceEquals(co.owner, owner) && (co.done = true));
        internal static void Clear() => running.Clear();
    }
}
