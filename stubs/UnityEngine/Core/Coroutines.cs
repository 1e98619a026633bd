// Stand-in for Unity's coroutines, yield instructions and Time, on simulated frames (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public virtual bool isDone
        {
            get { return done; }
        }
    }

    /// <summary>A running coroutine: an IEnumerator stepped by the host's frames, with nested routines on a stack.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private Func<bool> canResume;
        private bool atEndOfFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            Host.coroutines.Remove(this);
        }

        /// <summary>Resumes it when what it waits for holds at this point of the frame.</summary>
        internal void Poll(bool endOfFrame)
        {
            if (finished || atEndOfFrame != endOfFrame || !canResume())
                return;
            Step();
        }

        /// <summary>Runs the routine to its next yield and notes what that yield waits for.</summary>
        internal void Step()
        {
            while (!finished)
            {
                IEnumerator routine = routines.Peek();
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Host.ReportException(e, owner, "coroutine");
                    Stop();
                    return;
                }
                if (!more)
                {
                    routines.Pop();
                    if (routines.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = routine.Current;
                if (current is IEnumerator && !(current is CustomYieldInstruction))
                {
                    routines.Push((IEnumerator)current);
                    continue;
                }
                Wait(current);
                return;
            }
        }

        private void Wait(object instruction)
        {
            int frame = Time.frameCount;
            atEndOfFrame = false;
            if (instruction is WaitForSeconds)
            {
                double until = Time.timeD + ((WaitForSeconds)instruction).seconds - 1e-6;
                canResume = () => Time.frameCount > frame && Time.timeD >= until;
            }
            else if (instruction is WaitForEndOfFrame)
            {
                atEndOfFrame = true;
                int end = Host.FrameInProgress ? Time.frameCount : Time.frameCount + 1;
                canResume = () => Time.frameCount >= end;
            }
            else if (instruction is AsyncOperation)
            {
                AsyncOperation operation = (AsyncOperation)instruction;
                canResume = () => Time.frameCount > frame && operation.isDone;
            }
            else if (instruction is CustomYieldInstruction)
            {
                CustomYieldInstruction custom = (CustomYieldInstruction)instruction;
                canResume = () => Time.frameCount > frame && !custom.keepWaiting;
            }
            else if (instruction is Coroutine)
            {
                Coroutine other = (Coroutine)instruction;
                canResume = () => other.finished;
            }
            else
            {
                canResume = () => Time.frameCount > frame;
            }
        }
    }

    public static class Time
    {
        internal static double timeD;

        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)timeD; } }
        public static int frameCount { get; internal set; }
    }
}
