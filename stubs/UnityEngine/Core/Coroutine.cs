// Stand-in for the Unity engine: a running coroutine, and the scheduler that resumes coroutines at
// their points of the frame. A yielded IEnumerator runs nested at once; a yielded Coroutine is
// waited for; null waits a frame; the waits resume as their classes say. An exception ends the
// coroutine and is logged.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait
        {
            None,
            NextFrame,
            ScaledTime,
            RealTime,
            FixedUpdate,
            EndOfFrame,
            OtherCoroutine,
        }

        // Every coroutine that has not finished, in the order they were started.
        private static readonly List<Coroutine> all = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        private readonly List<IEnumerator> stack = new List<IEnumerator>();
        private readonly List<Coroutine> waiters = new List<Coroutine>();
        private Wait wait;
        private double wakeAt;
        private int yieldFrame;
        private int yieldCount;
        private Coroutine waitingOn;
        private bool running;
        internal bool finished;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Add(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            owner.coroutines.Add(co);
            all.Add(co);
            co.Advance();
            return co;
        }

        /// <summary>Ends the coroutines; then those that waited for one of them go on.</summary>
        internal static void Stop(IList<Coroutine> coroutines)
        {
            var resume = new List<Coroutine>();
            foreach (Coroutine co in coroutines)
            {
                if (co.finished) continue;
                co.MarkFinished();
                resume.AddRange(co.waiters);
            }
            ResumeWaiters(resume, coroutines);
        }

        private void MarkFinished()
        {
            finished = true;
            wait = Wait.None;
            owner.coroutines.Remove(this);
        }

        private void Finish()
        {
            if (finished) return;
            MarkFinished();
            ResumeWaiters(waiters, new[] { this });
        }

        private static void ResumeWaiters(List<Coroutine> candidates, IList<Coroutine> ended)
        {
            foreach (Coroutine w in candidates.ToArray())
            {
                if (w.finished || w.wait != Wait.OtherCoroutine || !ended.Contains(w.waitingOn)) continue;
                w.waitingOn = null;
                w.wait = Wait.None;
                w.Advance();
            }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        private void Advance()
        {
            if (finished || running) return;
            running = true;
            try
            {
                while (true)
                {
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    IEnumerator top = stack[stack.Count - 1];
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(Message.Unwrap(e));
                        Finish();
                        return;
                    }
                    if (finished) return; // stopped from inside
                    if (!moved)
                    {
                        stack.RemoveAt(stack.Count - 1);
                        continue;
                    }
                    // A yield between frames (the host's code) counts as one of the frame before.
                    yieldFrame = EngineLoop.InFrame ? Time.frameCount : Time.frameCount - 1;
                    yieldCount++;
                    switch (top.Current)
                    {
                        case null:
                            wait = Wait.NextFrame;
                            return;
                        case WaitForSeconds w:
                            wait = Wait.ScaledTime;
                            wakeAt = Time.timeDouble + w.seconds;
                            return;
                        case WaitForSecondsRealtime r:
                            wait = Wait.RealTime;
                            wakeAt = Time.realtimeDouble + r.waitTime;
                            return;
                        case WaitForFixedUpdate _:
                            wait = Wait.FixedUpdate;
                            return;
                        case WaitForEndOfFrame _:
                            wait = Wait.EndOfFrame;
                            return;
                        case Coroutine other:
                            if (other.finished || ReferenceEquals(other, this)) continue;
                            wait = Wait.OtherCoroutine;
                            waitingOn = other;
                            other.waiters.Add(this);
                            return;
                        case IEnumerator nested:
                            stack.Add(nested);
                            continue;
                        default:
                            wait = Wait.NextFrame;
                            return;
                    }
                }
            }
            finally
            {
                running = false;
            }
        }

        private const double Epsilon = 1e-5;

        /// <summary>Frame step 6: coroutines waiting on null, WaitForSeconds or WaitForSecondsRealtime.</summary>
        internal static void ResumeFrameWaits()
        {
            int frame = Time.frameCount;
            double now = Time.timeDouble;
            double real = Time.realtimeDouble;
            Resume(co => co.yieldFrame < frame && (co.wait == Wait.NextFrame
                || (co.wait == Wait.ScaledTime && now >= co.wakeAt - Epsilon)
                || (co.wait == Wait.RealTime && real >= co.wakeAt - Epsilon)));
        }

        /// <summary>After a physics step: coroutines waiting on WaitForFixedUpdate.</summary>
        internal static void ResumeFixedUpdateWaits() => Resume(co => co.wait == Wait.FixedUpdate);

        /// <summary>Frame step 9: coroutines waiting on WaitForEndOfFrame.</summary>
        internal static void ResumeEndOfFrameWaits() => Resume(co => co.wait == Wait.EndOfFrame);

        // Resumes the coroutines that are ready now; one that yields again meanwhile waits for a later pass.
        private static void Resume(Func<Coroutine, bool> ready)
        {
            var due = new List<(Coroutine co, int yields)>();
            foreach (Coroutine co in all.ToArray())
            {
                if (co.finished || co.running) continue;
                if (co.owner.destroyed)
                {
                    Stop(new[] { co });
                    continue;
                }
                if (ready(co)) due.Add((co, co.yieldCount));
            }
            foreach ((Coroutine co, int yields) in due)
            {
                if (co.finished || co.yieldCount != yields) continue;
                co.wait = Wait.None;
                co.Advance();
            }
        }

        /// <summary>Forgets finished coroutines (end of frame).</summary>
        internal static void Compact() => all.RemoveAll(co => co.finished);

        internal static void Clear()
        {
            foreach (Coroutine co in all) co.finished = true;
            all.Clear();
        }
    }
}
