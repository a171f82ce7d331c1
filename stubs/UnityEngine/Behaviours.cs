// Stand-in for Unity's Behaviour, MonoBehaviour, coroutines and yield instructions: only the
// members that src/ and player/ call. The host (Host.cs) runs them as Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool isEnabled = true;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enableCalled;
        [NonSerialized] internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool wasLive = IsLive;
                isEnabled = value;
                if (wasLive != IsLive)
                {
                    Host.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;

        internal bool IsLive => isEnabled && gameObject.IsLive;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine up to its first yield now, then on later frames; refused while the
        /// object is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.IsLive)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }

            var coroutine = new Coroutine(this, routine);
            Host.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void Invoke(string methodName, float time)
        {
            Host.Invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Host.Invokes.RemoveAll(invoke => invoke.target == this && invoke.method == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private object waitingFor;
        private int yieldFrame;

        internal bool IsDone { get; set; }
        internal bool WaitsForEndOfFrame => waitingFor is WaitForEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        /// <summary>
        /// Whether what the routine last yielded is over: null and other instructions wait for a
        /// later frame, an operation until it is done, a coroutine until it ends.
        /// </summary>
        internal bool IsReady()
        {
            switch (waitingFor)
            {
                case AsyncOperation operation:
                    return operation.isDone;
                case Coroutine coroutine:
                    return coroutine.IsDone;
                case WaitForEndOfFrame _:
                    return true;
                default:
                    return Host.FrameCount > yieldFrame;
            }
        }

        /// <summary>
        /// Runs to the next yield; a yielded enumerator runs nested, its parent going on after it.
        /// </summary>
        internal void Advance()
        {
            while (routines.Count > 0)
            {
                IEnumerator routine = routines.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    break;
                }

                if (!moved)
                {
                    routines.Pop();
                }
                else if (routine.Current is IEnumerator nested)
                {
                    routines.Push(nested);
                }
                else
                {
                    waitingFor = routine.Current;
                    yieldFrame = Host.FrameCount;
                    return;
                }
            }

            IsDone = true;
        }
    }

    /// <summary>
    /// An operation that finishes on a later frame; the host completes it.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedHandlers;

        public bool isDone { get; private set; }

        /// <summary>
        /// Raised when the operation finishes; a handler added after that is called at once.
        /// </summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                    return;
                }

                completedHandlers += value;
            }
            remove => completedHandlers -= value;
        }

        internal AsyncOperation(bool done = false)
        {
            isDone = done;
            if (!done)
            {
                Host.PendingOperations.Add(this);
            }
        }

        /// <summary>
        /// The operation's work, done when the host completes it.
        /// </summary>
        internal virtual void Finish()
        {
        }

        internal void Complete()
        {
            Finish();
            isDone = true;
            completedHandlers?.Invoke(this);
        }
    }
}
