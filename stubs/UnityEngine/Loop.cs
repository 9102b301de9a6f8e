// Stand-in for the Unity engine (a plain stand-in, not a rebuilt engine): coroutines and their yields, time,
// scene loading, and the player loop the host (the start or a test) steps frame by frame with a fixed
// simulated frame time.
using System;
using System.Collections;
using System.Collections.Generic;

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

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Jumps from 0 to 1 when the operation is done, while Unity also reports values in between
        /// during loading.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitingOn;
        internal int readyFrame;
        internal int readyFixedStep;
        internal double readyTime;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    internal static class Scheduler
    {
        static List<Coroutine> running = new List<Coroutine>();

        internal static void Reset()
        {
            running = new List<Coroutine>();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == (object)owner && !c.done && match(c))
                {
                    c.done = true;
                    running.Remove(c);
                }
            }
        }

        /// <summary>Runs a coroutine to its next yield and decides when it may go on.</summary>
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = current;
                c.readyFrame = Time.frameCount + 1;
                if (current is WaitForSeconds wait)
                {
                    c.readyTime = Host.time + wait.seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    c.readyFrame = Host.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                }
                else if (current is WaitForFixedUpdate)
                {
                    c.readyFixedStep = Host.fixedSteps + 1;
                }
                else if (current is Coroutine other && other != null && !other.done)
                {
                    other.waiters.Add(c);
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            foreach (Coroutine waiter in c.waiters.ToArray())
            {
                if (!waiter.done && waiter.waitingOn == c)
                {
                    waiter.waitingOn = null;
                    Step(waiter);
                }
            }
        }

        static bool Ready(Coroutine c, int phase)
        {
            object w = c.waitingOn;
            if (w is WaitForEndOfFrame)
            {
                return phase == 2 && Time.frameCount >= c.readyFrame;
            }
            if (w is WaitForFixedUpdate)
            {
                return phase == 0 && Host.fixedSteps >= c.readyFixedStep;
            }
            if (phase != 1 || Time.frameCount < c.readyFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Host.time >= c.readyTime - 1e-6;
            }
            if (w is Coroutine other)
            {
                return other.done;
            }
            if (w is AsyncOperation op)
            {
                return op.isDone;
            }
            if (w is WWW www)
            {
                return www.isDone;
            }
            return true;
        }

        /// <summary>Resumes what waits for this phase: 0 after a fixed step, 1 after Update, 2 at the end of
        /// the frame.</summary>
        internal static void Resume(int phase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && Ready(c, phase))
                {
                    Step(c);
                }
            }
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Host.time; }
        }

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    /// <summary>
    /// The host's side of the engine, for the start and the tests only: it resets the world, holds the build
    /// list and the callback that builds a scene when the engine loads one, and steps frames.
    /// </summary>
    public static class Host
    {
        /// <summary>Simulated seconds per frame.</summary>
        public static float FrameTime = 1f / 60f;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        static string[] buildList = new string[0];
        static Action<int, string> sceneBuilder;
        static int pendingLevel = -1;
        static AsyncOperation pendingOperation;
        internal static double time;
        internal static double unscaledTime;
        internal static int fixedSteps;
        static double fixedTime;
        internal static bool inEndOfFrame;

        /// <summary>Empties the world: objects, prefs, time, input, screen and application settings.</summary>
        public static void Reset()
        {
            World.Reset();
            Scheduler.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Screen.SetResolution(1280, 720, true);
            Application.Reset();
            Physics.Reset();
            LayerMask.Reset();
            Logs.Clear();
            Errors.Clear();
            AndroidJavaClass.Calls.Clear();
            Gizmos.Drawn.Clear();
            global::FacebookAndroid.Calls.Clear();
            time = 0;
            unscaledTime = 0;
            fixedTime = 0;
            fixedSteps = 0;
            pendingLevel = -1;
            pendingOperation = null;
            inEndOfFrame = false;
            buildList = new string[0];
            sceneBuilder = null;
        }

        /// <summary>Sets the build list and the scene builder, and loads the first level (call Reset and set
        /// the device up first).</summary>
        public static void Start(string[] levels, Action<int, string> buildScene, int firstLevel = 0)
        {
            buildList = levels;
            sceneBuilder = buildScene;
            pendingLevel = firstLevel;
            LoadPending();
        }

        /// <summary>Makes objects as a scene load does: their Awake and OnEnable run once build returns.</summary>
        public static void Build(Action build)
        {
            World.Build(build);
        }

        internal static int IndexOf(string level)
        {
            return Array.FindIndex(buildList, n => string.Equals(n, level, StringComparison.OrdinalIgnoreCase));
        }

        internal static AsyncOperation RequestLoad(int level)
        {
            if (level < 0 || level >= buildList.Length)
            {
                Debug.LogError("Level " + level + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pendingLevel = level;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        static void LoadPending()
        {
            int level = pendingLevel;
            AsyncOperation operation = pendingOperation;
            pendingLevel = -1;
            pendingOperation = null;
            List<GameObject> kept = World.UnloadScene();
            Application.loadedLevel = level;
            Application.loadedLevelName = buildList[level];
            World.Build(() => sceneBuilder?.Invoke(level, buildList[level]));
            if (operation != null)
            {
                operation.isDone = true;
            }
            foreach (GameObject go in kept)
            {
                foreach (GameObject child in World.Subtree(go))
                {
                    foreach (Component c in new List<Component>(child.components))
                    {
                        if (c is Behaviour b && b.live)
                        {
                            World.Call(c, "OnLevelWasLoaded", level);
                        }
                    }
                }
            }
        }

        /// <summary>Runs one frame: Start for new scripts, FixedUpdate per fixed step, Update, coroutines,
        /// LateUpdate, end-of-frame coroutines, pending destroys and a requested scene load.</summary>
        public static void Frame()
        {
            Input.BeginFrame();
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            unscaledTime += FrameTime;
            time += Time.deltaTime;
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
            {
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    World.Call(mb, "Start");
                }
            }
            // Every fixed step that the elapsed time allows runs here, however many there are;
            // Unity limits how far one frame catches up with Time.maximumDeltaTime.
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                fixedSteps++;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Time.deltaTime = frameDelta;
                Scheduler.Resume(0);
            }
            Send("Update");
            Scheduler.Resume(1);
            Send("LateUpdate");
            inEndOfFrame = true;
            Scheduler.Resume(2);
            inEndOfFrame = false;
            World.FlushDestroyed();
            if (pendingLevel >= 0)
            {
                LoadPending();
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
            {
                if (mb.live && mb.started && !mb.destroyed)
                {
                    World.Call(mb, message);
                }
            }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames for this many simulated (unscaled) seconds.</summary>
        public static void Run(float seconds)
        {
            double end = unscaledTime + seconds - 1e-9;
            while (unscaledTime < end)
            {
                Frame();
            }
        }

        /// <summary>Runs frames until the condition holds or the time is up; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            double end = unscaledTime + maxSeconds;
            while (!condition())
            {
                if (unscaledTime >= end)
                {
                    return false;
                }
                Frame();
            }
            return true;
        }

        internal static void Log(string line, bool error)
        {
            Logs.Add(line);
            if (error)
            {
                Errors.Add(line);
            }
            Console.WriteLine(line);
        }
    }
}
