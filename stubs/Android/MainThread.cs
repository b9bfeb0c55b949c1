// Stand-in for Android's main (UI) thread and its looper: one thread runs the posted work in
// order, with this SynchronizationContext, so that what is awaited on it comes back to it as on a
// phone. It counts what is still to come back: posted work, async void methods not yet finished
// (OperationStarted/OperationCompleted) and HTTP requests in flight.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace CyveVel.Stubs
{
    public sealed class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        int queued, operations;

        MainThread()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpRequests());
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static new MainThread Current { get; } = new MainThread();

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>Posted work not yet run, plus the one running.</summary>
        public int Queued => queued;

        /// <summary>Async void methods started on this thread and not yet finished.</summary>
        public int Operations => operations;

        /// <summary>HTTP requests of the process still in flight.</summary>
        public static int HttpInFlight => HttpRequests.InFlight;

        /// <summary>When the main thread last finished a piece of work.</summary>
        public DateTime LastWork { get; private set; } = DateTime.UtcNow;

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work.Callback(work.State);
                }
                catch (Exception e)
                {
                    // On a phone the app would stop here.
                    Phone.Crashes.Add(e);
                }
                LastWork = DateTime.UtcNow;
                Interlocked.Decrement(ref queued);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref queued);
            queue.Add((d, state));
        }

        /// <summary>Runs the callback on the main thread and waits for it; its exception is thrown here.</summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
            error?.Throw();
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        sealed class HttpRequests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            internal static int InFlight;

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref InFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Interlocked.Decrement(ref InFlight);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
