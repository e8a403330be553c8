// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions they wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Yielding one of these waits while keepWaiting is true (it is an IEnumerator, polled once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Other }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string method;
        internal bool done;
        internal Wait wait;
        internal int waitFrame;
        internal double until;
        internal Coroutine child;                                    // a nested IEnumerator run for this one
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            this.owner = owner; this.routine = routine; this.method = method;
        }

        // End-of-frame waits resume in this frame's end pass (its list is taken when the pass starts); others from the next frame.
        internal bool Ready(Wait phase) => !done && wait == phase && (wait == Wait.EndOfFrame || Engine.frameCount > waitFrame)
            && (wait != Wait.Seconds || Engine.scaledTime + 1e-6 >= until);

        // Runs the routine to its next yield and decides what it waits for.
        internal void Advance()
        {
            if (done) return;
            bool more;
            try { more = routine.MoveNext(); }
            catch (System.Exception e) { Engine.Report(e); more = false; }
            if (done) return;                                        // stopped from inside its own step
            if (!more) { Finish(); return; }

            object y = routine.Current;
            waitFrame = Engine.frameCount;
            wait = Wait.Frame;
            if (y is WaitForSeconds s) { wait = Wait.Seconds; until = Engine.scaledTime + s.seconds; }
            else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
            else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
            else if (y is Coroutine c && !c.done) { wait = Wait.Other; c.waiters.Add(this); }
            else if (y is IEnumerator e)
            {
                wait = Wait.Other;
                child = new Coroutine(owner, e, null);
                child.waiters.Add(this);
                Engine.coroutines.Add(child);
                child.Advance();
            }
        }

        void Finish()
        {
            done = true;
            foreach (Coroutine w in waiters.ToArray())
                if (!w.done) w.Advance();
        }

        internal void Stop()
        {
            done = true;
            child?.Stop();
        }
    }
}
