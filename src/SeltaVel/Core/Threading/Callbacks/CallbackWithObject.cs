using System;
using System.Collections.Concurrent;

namespace SeltaVel.Core.Threading.Callbacks
{
    /// <summary>
    /// Work queued from any thread, run on the thread that calls RunQueued (the game's main loop).
    /// </summary>
    public static class CallbackQueue
    {
        private static readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();

        internal static void Enqueue(Action action)
        {
            _queue.Enqueue(action);
        }

        /// <summary>
        /// Runs everything queued so far, in order.
        /// </summary>
        public static void RunQueued()
        {
            while (_queue.TryDequeue(out var action))
            {
                action();
            }
        }
    }

    /// <summary>
    /// Applies a value to an object later, through the CallbackQueue.
    /// </summary>
    public abstract class CallbackWithObject<TObject, TValue>
    {
        private readonly TObject _obj;

        protected CallbackWithObject(TObject obj)
        {
            _obj = obj;
        }

        protected abstract void ApplyTo(TObject obj, TValue value);

        public void Enqueue(TValue value)
        {
            CallbackQueue.Enqueue(() => ApplyTo(_obj, value));
        }
    }
}
