// Stand-in for UniRx (Reactive Extensions for Unity): its main-thread clock. Time-based operators run on a
// scheduler whose clock is the scaled game time (Time.time), moved on every Host.Updated; frame operators
// count the engine loop's frames (Host.Updated / FixedUpdated); coroutines run on a hidden
// dispatcher object. Host.Resetting (a new play session) drops pending timers and frame subscriptions.
extern alias SystemReactive;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using IScheduler = SystemReactive::System.Reactive.Concurrency.IScheduler;

namespace UniRx
{
    // A virtual-time scheduler on game time. While due work runs, Now is that work's due time, so
    // periodic and recursive timers do not drift; otherwise Now is the current game time.
    internal sealed class GameScheduler : IScheduler
    {
        static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        internal static GameScheduler Current { get; private set; } = new GameScheduler();

        static GameScheduler()
        {
            Host.Updated += () => Current.AdvanceTo(GameNow);
            Host.Resetting += () => Current = new GameScheduler();
        }

        // Rounded to 0.1 ms: Time.time is a float sum of frame steps and falls just short of exact values.
        static DateTimeOffset GameNow => Epoch + TimeSpan.FromSeconds(Math.Round((double)Time.time, 4));

        sealed class Item : IDisposable
        {
            public DateTimeOffset Due;
            public Func<IDisposable> Run;
            public IDisposable Result;
            public bool Cancelled;
            public void Dispose() { Cancelled = true; Result?.Dispose(); }
        }

        readonly List<Item> queue = new List<Item>();   // by due time, first come first served
        DateTimeOffset? running;

        public DateTimeOffset Now => running ?? GameNow;

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
            => Schedule(state, Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            => Schedule(state, Now + (dueTime > TimeSpan.Zero ? dueTime : TimeSpan.Zero), action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var item = new Item { Due = dueTime };
            item.Run = () => action(this, state);
            int i = queue.FindIndex(q => q.Due > dueTime);
            if (i < 0) queue.Add(item); else queue.Insert(i, item);
            return item;
        }

        void AdvanceTo(DateTimeOffset target)
        {
            // Work scheduled by running work is run in the same pass when it is already due.
            while (Current == this && queue.Count > 0 && queue[0].Due <= target)
            {
                var item = queue[0];
                queue.RemoveAt(0);
                if (item.Cancelled) continue;
                if (running == null || item.Due > running) running = item.Due;
                try
                {
                    item.Result = item.Run();
                    if (item.Cancelled) item.Result?.Dispose();
                }
                catch (Exception e) { Debug.LogException(e); }
            }
            running = null;
        }
    }

    public enum FrameCountType { Update, FixedUpdate }

    // Per-frame callbacks for the frame operators, one list for each kind of frame.
    internal static class FrameLoop
    {
        sealed class Tick : IDisposable
        {
            public Action Action;
            public bool Dead;
            public void Dispose() => Dead = true;
        }

        static readonly List<Tick>[] ticks = { new List<Tick>(), new List<Tick>() };
        static readonly long[] counts = new long[2];      // frames of each kind run so far
        static readonly int[] ranInFrame = { -1, -1 };     // Time.frameCount of the latest run of each kind

        // Hooked when the assembly loads, so the frame numbers are right from the first frame on.
        [ModuleInitializer]
        internal static void Hook()
        {
            Host.Updated += () => Run(FrameCountType.Update);
            Host.FixedUpdated += () => Run(FrameCountType.FixedUpdate);
            Host.Resetting += () =>
            {
                for (int k = 0; k < 2; k++) { foreach (var t in ticks[k]) t.Dead = true; ticks[k].Clear(); ranInFrame[k] = -1; }
            };
        }

        // The number of the frame of that kind which is running or comes next: "n frames later" is Now + n.
        internal static long Now(FrameCountType type)
            => counts[(int)type] + (ranInFrame[(int)type] == Time.frameCount ? 0 : 1);

        internal static long Count(FrameCountType type) => counts[(int)type];

        internal static IDisposable Add(FrameCountType type, Action action)
        {
            var t = new Tick { Action = action };
            ticks[(int)type].Add(t);
            return t;
        }

        static void Run(FrameCountType type)
        {
            int k = (int)type;
            counts[k]++;
            ranInFrame[k] = Time.frameCount;
            var list = ticks[k];
            list.RemoveAll(t => t.Dead);
            foreach (var t in list.ToArray())   // callbacks may subscribe or dispose
            {
                if (t.Dead) continue;
                try { t.Action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    // Hidden object that runs FromCoroutine's coroutines; made again when a scene change or reset destroyed it.
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        internal static void Run(IEnumerator routine)
        {
            if (instance == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                instance = go.AddComponent<MainThreadDispatcher>();
                DontDestroyOnLoad(go);
            }
            instance.StartCoroutine(routine);
        }
    }
}
