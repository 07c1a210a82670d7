// Stand-in of Unity's engine for running the game's scripts here: the frame loop, time and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frame;

        public static void Reset()
        {
            foreach (var go in GameObject.All.ToArray())
            {
                if (go)
                    go.DestroyTree();
            }
            coroutines.Clear();
            frame = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            PlayerPrefs.Reload();
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            var live = GameObject.All.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>().ToArray();
            foreach (var b in live.OfType<MonoBehaviour>())
            {
                if (!b.started && Running(b))
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                foreach (var b in live.OfType<MonoBehaviour>())
                {
                    if (b.started && Running(b))
                        b.Send(message);
                }
            }
            foreach (var a in live.OfType<Animator>())
            {
                if (Running(a))
                    a.normalizedTime += deltaTime;
            }
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy && Ready(c))
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done || !c.owner);
        }

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
                Step(deltaTime);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds = 10f)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < maxSeconds)
            {
                Step();
                Thread.Sleep(16);
            }
            return done();
        }

        static bool Running(Behaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner))
                c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForSeconds)
                return Time.time >= c.until;
            if (c.wait is Coroutine nested)
                return nested.done;
            return frame > c.frame;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                c.done = !c.routine.MoveNext();
            }
            catch
            {
                c.done = true;
                throw;
            }
            if (c.done)
                return;
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w)
                c.until = Time.time + w.seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
