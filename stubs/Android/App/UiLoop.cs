// Stand-in for Android's main looper: one queue of UI actions (Activity.RunOnUiThread, fragment commits).
// A host calls Attach() on its UI thread and then RunPending()/Pump(); until a host attaches, every
// posted action runs inline on the caller's thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.App
{
    public static class UiLoop
    {
        private static readonly Queue<Action> Queue = new Queue<Action>();
        private static readonly object Gate = new object();
        private static int _uiThreadId = -1;

        public static bool IsAttached => _uiThreadId >= 0;

        public static bool IsUiThread => !IsAttached || Thread.CurrentThread.ManagedThreadId == _uiThreadId;

        // Raised for an exception thrown by a queued action; with no handler the exception propagates.
        public static event Action<Exception> Error;

        // As on Android, awaits on the UI thread continue on it, and an exception that leaves an async
        // void handler reaches the loop.
        public static void Attach()
        {
            _uiThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new LoopContext());
        }

        private sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        // Queue an action; runs inline when no host is attached.
        public static void Post(Action action)
        {
            if (!IsAttached)
            {
                action();
                return;
            }
            lock (Gate)
            {
                Queue.Enqueue(action);
                Monitor.PulseAll(Gate);
            }
        }

        // Run now when already on the UI thread, else queue (Activity.RunOnUiThread semantics).
        public static void Run(Action action)
        {
            if (IsUiThread)
            {
                action();
            }
            else
            {
                Post(action);
            }
        }

        public static int PendingCount
        {
            get { lock (Gate) { return Queue.Count; } }
        }

        // Runs everything queued so far (and what those actions queue); returns the number run.
        public static int RunPending()
        {
            int count = 0;
            while (true)
            {
                Action next;
                lock (Gate)
                {
                    if (Queue.Count == 0)
                    {
                        return count;
                    }
                    next = Queue.Dequeue();
                }
                count++;
                try
                {
                    next();
                }
                catch (Exception e) when (Error != null)
                {
                    Error(e);
                }
            }
        }

        // Runs queued actions as they arrive until the time is up.
        public static void Pump(TimeSpan duration)
        {
            DateTime end = DateTime.UtcNow + duration;
            while (true)
            {
                RunPending();
                TimeSpan left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                {
                    return;
                }
                lock (Gate)
                {
                    if (Queue.Count == 0)
                    {
                        Monitor.Wait(Gate, left);
                    }
                }
            }
        }
    }
}
