// Stand-in for Unity's coroutine types (UnityEngine): YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate, AsyncOperation, and the scheduler that steps coroutines in the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// Only isDone is modelled, and it turns true in one step. Unity's AsyncOperation also exposes
    /// progress, priority and allowSceneActivation, and its progress rises while the work runs.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_isDone;

        public bool isDone { get { return m_isDone; } }

        internal void Complete()
        {
            m_isDone = true;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Routine, Async, Www }

        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal bool m_running;
        internal Wait m_wait;
        internal int m_yieldFrame;
        internal double m_until;
        internal Coroutine m_waitRoutine;
        internal AsyncOperation m_waitAsync;
        internal WWW m_waitWww;

        internal Coroutine()
        {
        }
    }

    internal static class CoroutineRunner
    {
        static List<Coroutine> s_routines = new List<Coroutine>();

        internal static void Reset()
        {
            foreach (Coroutine c in s_routines)
                c.m_done = true;
            s_routines = new List<Coroutine>();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                string n = owner == null ? "null" : owner.name;
                Debug.LogError("Coroutine couldn't be started because the the game object '" + n + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_methodName = methodName;
            c.m_root = routine;
            c.m_stack.Push(routine);
            s_routines.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine up to its next yield; nested IEnumerators run inside it.
        static void Step(Coroutine c)
        {
            if (c.m_running)
                return;
            c.m_running = true;
            try
            {
                while (!c.m_done)
                {
                    IEnumerator top = c.m_stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish(c);
                        return;
                    }
                    if (c.m_done)
                        return;
                    if (!moved)
                    {
                        c.m_stack.Pop();
                        if (c.m_stack.Count == 0)
                        {
                            Finish(c);
                            ResumeWaiters(c);
                            return;
                        }
                        continue;
                    }
                    object y = top.Current;
                    c.m_yieldFrame = Time.frameCount;
                    c.m_waitRoutine = null;
                    c.m_waitAsync = null;
                    c.m_waitWww = null;
                    if (y is IEnumerator)
                    {
                        c.m_stack.Push((IEnumerator)y);
                        continue;
                    }
                    if (y is Coroutine)
                    {
                        Coroutine other = (Coroutine)y;
                        if (other.m_done)
                            continue;
                        c.m_wait = Coroutine.Wait.Routine;
                        c.m_waitRoutine = other;
                    }
                    else if (y is WaitForSeconds)
                    {
                        c.m_wait = Coroutine.Wait.Seconds;
                        c.m_until = Time.s_time + ((WaitForSeconds)y).m_Seconds;
                    }
                    else if (y is WaitForEndOfFrame)
                        c.m_wait = Coroutine.Wait.EndOfFrame;
                    else if (y is WaitForFixedUpdate)
                        c.m_wait = Coroutine.Wait.FixedUpdate;
                    else if (y is AsyncOperation)
                    {
                        c.m_wait = Coroutine.Wait.Async;
                        c.m_waitAsync = (AsyncOperation)y;
                    }
                    else if (y is WWW)
                    {
                        c.m_wait = Coroutine.Wait.Www;
                        c.m_waitWww = (WWW)y;
                    }
                    else
                        c.m_wait = Coroutine.Wait.NextFrame;
                    return;
                }
            }
            finally
            {
                c.m_running = false;
            }
        }

        // A coroutine that yielded this one goes on as soon as it completes, in the same frame.
        static void ResumeWaiters(Coroutine done)
        {
            foreach (Coroutine w in s_routines.ToArray())
            {
                if (!w.m_done && w.m_wait == Coroutine.Wait.Routine && ReferenceEquals(w.m_waitRoutine, done)
                    && w.m_owner != null && w.m_owner.gameObject.activeInHierarchy)
                    Step(w);
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            c.m_stack.Clear();
        }

        static bool Ready(Coroutine c, int phase)
        {
            switch (c.m_wait)
            {
                case Coroutine.Wait.FixedUpdate:
                    return phase == 0 && Time.frameCount > c.m_yieldFrame;
                case Coroutine.Wait.EndOfFrame:
                    return phase == 2;
                case Coroutine.Wait.NextFrame:
                    return phase == 1 && Time.frameCount > c.m_yieldFrame;
                case Coroutine.Wait.Seconds:
                    return phase == 1 && Time.s_time + 1e-6 >= c.m_until;
                case Coroutine.Wait.Routine:
                    return phase == 1 && c.m_waitRoutine.m_done;
                case Coroutine.Wait.Async:
                    return phase == 1 && c.m_waitAsync.isDone;
                case Coroutine.Wait.Www:
                    return phase == 1 && (c.m_waitWww == null || c.m_waitWww.isDone);
            }
            return false;
        }

        // phase 0: after FixedUpdate, 1: after Update, 2: end of frame.
        internal static void RunPhase(int phase)
        {
            List<Coroutine> snapshot = new List<Coroutine>(s_routines);
            foreach (Coroutine c in snapshot)
            {
                if (c.m_done)
                    continue;
                if (c.m_owner == null || !c.m_owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (Ready(c, phase))
                    Step(c);
            }
            s_routines.RemoveAll(r => r.m_done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_routines)
            {
                if (ReferenceEquals(c.m_owner, owner))
                    Finish(c);
            }
        }
    }
}
