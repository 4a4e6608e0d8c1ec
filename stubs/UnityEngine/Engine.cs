// Stands in for the Unity engine (the frame loop, time, input, coroutines and scene loading); it is not
// Unity. Engine is the host's handle: the example and the tests run frames and press keys through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        // The key is down for the next frame only.
        public static void PressKey(KeyCode key) => pressed.Add(key);

        // One frame: Start, Update, the coroutines, then the destroys and the scene load. What was
        // destroyed or loaded between frames is done before the frame begins.
        public static void Step(float deltaTime)
        {
            EndOfFrame();
            Time.frameCount++;
            Time.frameStep = deltaTime;
            Time.realtime += deltaTime;
            Input.down.UnionWith(pressed);
            pressed.Clear();

            // Behaviours made during this frame start in the next one, so one list serves both passes.
            var behaviours = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
            {
                if (!b.started && Running(b))
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (var b in behaviours)
            {
                if (b.started && Running(b)) b.Send("Update");
            }
            foreach (var c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (!c.done && c.Ready) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);

            EndOfFrame();
            Input.down.Clear();
        }

        // Destroys every object, kept ones too, and sets time, input and scene back to their start.
        public static void Reset()
        {
            pendingDestroy.AddRange(GameObject.all.Where(g => g.transform.parent is null));
            EndOfFrame();
            coroutines.Clear();
            pressed.Clear();
            Time.frameCount = 0;
            Time.realtime = 0;
            Time.timeScale = 1f;
            SceneManager.active = default;
        }

        private static bool Running(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        private static void EndOfFrame()
        {
            if (SceneManager.pending != null)
            {
                pendingDestroy.AddRange(GameObject.all.Where(g => g.transform.parent is null && !g.keptOnLoad));
                SceneManager.active = new Scene { name = SceneManager.pending };
                SceneManager.pending = null;
            }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var go in batch) go.DestroyNow();
            }
        }
    }

    public static class Time
    {
        internal static int frameCount;
        internal static float frameStep;
        internal static double realtime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => frameStep * timeScale;
    }

    public enum KeyCode { None, K }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int resumeFrame;
        private double resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // yield return null goes on in the next frame; WaitForSecondsRealtime once that much
        // unscaled time has passed.
        internal bool Ready => resumeFrame <= Time.frameCount && Time.realtime >= resumeTime;

        internal void Advance()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            resumeFrame = Time.frameCount + 1;
            resumeTime = routine.Current is WaitForSecondsRealtime wait ? Time.realtime + wait.seconds : 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        internal static string pending;

        // At the end of the frame every object not kept by DontDestroyOnLoad is destroyed.
        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;
    }
}
