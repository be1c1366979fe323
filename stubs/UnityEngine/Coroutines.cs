// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal int _resumeFrame;
        internal float _resumeTime;
        internal Coroutine _waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _endTime;

        public WaitForSecondsRealtime(float time)
        {
            _endTime = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting => Time.realtimeSinceStartup < _endTime;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();

        internal static void Clear() => _running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { _owner = owner, _routine = routine };
            co._stack.Push(routine);
            _running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in _running.ToArray())
            {
                if (c._owner == owner && (c == co || (routine != null && c._routine == routine)))
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAll(Component owner)
        {
            foreach (Coroutine c in _running.ToArray())
            {
                if (ReferenceEquals(c._owner, owner))
                {
                    Finish(c);
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co._done = true;
            _running.Remove(co);
        }

        internal static void ResumeAll()
        {
            foreach (Coroutine co in _running.ToArray())
            {
                if (co._done)
                {
                    continue;
                }
                bool ready = co._waitFor != null
                    ? co._waitFor._done
                    : Time.frameCount >= co._resumeFrame && Time.time >= co._resumeTime;
                if (ready)
                {
                    co._waitFor = null;
                    Advance(co);
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                if (co._stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co._done)
                {
                    return;
                }
                if (!more)
                {
                    co._stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                if (yielded is Coroutine other)
                {
                    if (other._done)
                    {
                        continue;
                    }
                    co._waitFor = other;
                    return;
                }
                // Any other yielded value, null included, resumes on the next frame, so there is
                // no end-of-frame or fixed-update timing as in Unity.
                co._resumeFrame = Time.frameCount + 1;
                co._resumeTime = yielded is WaitForSeconds wait ? Time.time + wait._seconds : 0;
                return;
            }
        }
    }
}
