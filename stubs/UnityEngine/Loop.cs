// Stands in for the Unity player loop: frames, time, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop of this stand-in; the Host and the tests drive time only through it.
    /// </summary>
    public static class Frames
    {
        /// <summary>
        /// Raised at the end of Reset so the SDK stand-ins drop their state too.
        /// </summary>
        internal static event Action AfterReset;

        /// <summary>
        /// One frame: time advances, then Start of new scripts, Update, coroutines, Invokes, deferred Destroys.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Engine.now += deltaTime;
            Behaviour[] scripts = Engine.behaviours.ToArray();
            foreach (Behaviour b in scripts)
            {
                if (b.live && !b.started && b is MonoBehaviour)
                {
                    b.started = true;
                    Engine.Send(b, "Start");
                }
            }
            foreach (Behaviour b in scripts)
            {
                if (b.live && b.started)
                {
                    Engine.Send(b, "Update");
                }
            }
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (c.Ready)
                {
                    c.Advance();
                }
            }
            foreach (Engine.Invocation i in Engine.invokes.ToArray())
            {
                if (Object.Dead(i.owner))
                {
                    Engine.invokes.Remove(i);
                }
                else if (i.frame < Time.frameCount && Engine.now + Engine.Epsilon >= i.at && Engine.invokes.Remove(i))
                {
                    Engine.Send(i.owner, i.method);
                }
            }
            Engine.FlushDestroys();
        }

        /// <summary>
        /// Destroys every object at once (OnDisable/OnDestroy run) and clears the engine's state.
        /// </summary>
        public static void Reset()
        {
            for (int round = 0; round < 10 && Engine.objects.Exists(g => !g.destroyed); round++)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (!go.destroyed && (object)go.transform.parent == null)
                    {
                        Engine.DestroyNow(go);
                    }
                }
            }
            Engine.objects.ForEach(g => g.destroyed = true);
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.pendingDestroy.Clear();
            Engine.now = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0;
            if (AfterReset != null)
            {
                AfterReset();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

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

    public class AsyncOperation : YieldInstruction
    {
    }

    /// <summary>
    /// A running routine; a yielded IEnumerator runs nested, a yielded Coroutine is waited for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private double _resumeAt;
        private Coroutine _waitFor;
        private int _lastFrame;

        internal Coroutine()
        {
        }

        internal bool Ready
        {
            get
            {
                if (Object.Dead(owner))
                {
                    done = true;
                }
                return !done && _lastFrame != Time.frameCount && (_waitFor == null || _waitFor.done)
                    && Engine.now + Engine.Epsilon >= _resumeAt;
            }
        }

        /// <summary>
        /// Runs until the next yield that waits: null or anything unknown waits a frame.
        /// </summary>
        internal void Advance()
        {
            _lastFrame = Time.frameCount;
            _waitFor = null;
            _resumeAt = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator inner)
                {
                    stack.Push(inner);
                    continue;
                }
                if (yielded is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    _waitFor = other;
                }
                else if (yielded is WaitForSeconds wait)
                {
                    _resumeAt = Engine.now + wait.seconds;
                }
                return;
            }
        }
    }
}
