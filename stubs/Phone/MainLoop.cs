// Part of the phone stand-in: the phone's one main loop. Posted work, BeginInvokeOnMainThread,
// timers and the animation ticker all run here, one at a time, at their real times.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Phone
{
    public class MainLoop : SynchronizationContext
    {
        class Item
        {
            public long Due;
            public Action Run;
            public bool IsTimer;
        }

        readonly object gate = new object();
        readonly List<Item> items = new List<Item>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly int threadId = Environment.CurrentManagedThreadId;

        public long Now => clock.ElapsedMilliseconds;
        public bool IsMainThread => Environment.CurrentManagedThreadId == threadId;

        /// <summary>When work other than a timer or an animation frame last ran.</summary>
        public long LastWork { get; set; }

        /// <summary>Called after every item, on the loop.</summary>
        public Action AfterEach { get; set; }

        public override void Post(SendOrPostCallback d, object state) => Add(0, () => d(state), false);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Add(long delay, Action run, bool isTimer)
        {
            lock (gate)
            {
                items.Add(new Item { Due = Now + delay, Run = run, IsTimer = isTimer });
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>A repeating timer: the callback runs every interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var ms = Math.Max(1, (long)interval.TotalMilliseconds);
            Action tick = null;
            tick = () =>
            {
                if (callback())
                    Add(ms, tick, true);
            };
            Add(ms, tick, true);
        }

        /// <summary>Runs the next item that is due, waiting for one at most the given time.</summary>
        public void RunOne(long waitMs)
        {
            Item next = null;
            lock (gate)
            {
                var until = Now + waitMs;
                while (next == null)
                {
                    Item first = null;
                    foreach (var item in items)
                        if (first == null || item.Due < first.Due)
                            first = item;
                    if (first != null && first.Due <= Now)
                    {
                        next = first;
                        items.Remove(first);
                    }
                    else
                    {
                        var wait = Math.Min(until, first?.Due ?? until) - Now;
                        if (wait <= 0 && Now >= until)
                            return;
                        Monitor.Wait(gate, (int)Math.Max(1, wait));
                    }
                }
            }
            if (!next.IsTimer)
                LastWork = Now;
            next.Run();
            AfterEach?.Invoke();
        }

        /// <summary>Runs the loop until only timers and animations have run for half a second,
        /// ten seconds at most.</summary>
        public void Settle()
        {
            var start = Now;
            LastWork = Math.Max(LastWork, start);
            while (Now - LastWork < 500 && Now - start < 10000)
                RunOne(50);
        }
    }
}
