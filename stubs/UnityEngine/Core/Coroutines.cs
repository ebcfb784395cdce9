// Stand-in for Unity's coroutine types (no Unity here): Coroutine, YieldInstruction and the Wait* instructions, run by Engine.Step on the virtual clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool finished;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        int yieldFrame;
        double due;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal bool Ready(Engine.Phase phase)
        {
            if (owner.destroyed)
            {
                finished = true;
                return false;
            }
            if (waitFor is WaitForEndOfFrame) return phase == Engine.Phase.EndOfFrame;
            if (waitFor is WaitForFixedUpdate) return phase == Engine.Phase.Fixed && Time.fixedTimeD > due;
            if (phase != Engine.Phase.Update || yieldFrame >= Time.frameCount) return false;
            if (waitFor is WaitForSeconds) return Time.timeD + 1e-6 >= due;
            Coroutine other = waitFor as Coroutine;
            if (other != null) return other.finished;
            AsyncOperation op = waitFor as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        /// <summary>Runs the routine to its next yield (nested IEnumerators run inside it, as Unity does).</summary>
        internal void Resume()
        {
            waitFor = null;
            while (!finished)
            {
                if (owner.destroyed)
                {
                    finished = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, owner);
                    finished = true;
                    return;
                }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) finished = true;
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = y;
                yieldFrame = Time.frameCount;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) due = Time.timeD + w.seconds;
                if (y is WaitForFixedUpdate) due = Time.fixedTimeD;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Stand-in for Unity's CustomYieldInstruction: the coroutine waits a frame at a time while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledTimeD + waitTime;
                if (Time.unscaledTimeD + 1e-6 < until) return true;
                Reset();
                return false;
            }
        }

        public override void Reset() { until = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    /// <summary>Stand-in for Unity's AsyncOperation (scene loads): progress climbs to 0.9, then the load happens at a frame's end once allowSceneActivation is true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;
        internal string sceneName;

        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public bool allowSceneActivation { get; set; }
        public int priority { get; set; }

        public AsyncOperation() { allowSceneActivation = true; }
    }
}
