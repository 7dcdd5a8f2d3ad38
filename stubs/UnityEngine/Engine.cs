// A stand-in for the Unity engine, not the engine: the frame loop, coroutines, time and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host runs the frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static bool inFrame;

        /// <summary>
        /// Start for behaviours not yet started, FixedUpdate, the physics step, Update, coroutines,
        /// animators, then destroyed objects are dropped and an asked-for scene load happens.
        /// </summary>
        public static void RunFrame()
        {
            inFrame = true;
            Time.time += Time.deltaTime;

            foreach (var behaviour in Behaviours().Where(b => !b._started && b.gameObject.Active))
            {
                behaviour._started = true;
                behaviour.Send("Start");
            }

            Call("FixedUpdate");
            Physics2D.Step();
            Call("Update");

            foreach (var routine in routines.ToList().Where(r => routines.Contains(r) && (Time.time >= r.resumeAt || !r.owner.gameObject.Active)))
            {
                try
                {
                    if (!routine.owner.gameObject.Active || !routine.MoveNext())
                    {
                        routines.Remove(routine);
                    }
                }
                catch (Exception e)
                {
                    routines.Remove(routine);
                    Report(e);
                }
            }

            foreach (var animator in Object.FindObjectsOfType<Animator>())
            {
                animator.Step();
            }

            objects.RemoveAll(o => o.Gone);
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
            inFrame = false;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };

            if (routine.MoveNext())
            {
                routines.Add(routine);
            }
        }

        internal static void Report(Exception e) => Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}");

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o._components).OfType<MonoBehaviour>().ToList();

        private static void Call(string method)
        {
            foreach (var behaviour in Behaviours().Where(b => b._started))
            {
                behaviour.Send(method);
            }
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;

            public bool MoveNext()
            {
                if (!body.MoveNext())
                {
                    return false;
                }

                resumeAt = Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0);
                return true;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// The frame's length; the host may change it.
        /// </summary>
        public static float deltaTime = 0.02f;

        public static float time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static string _pending;

        public static string activeScene { get; private set; }

        /// <summary>
        /// The host registers what the scene file would hold, built in code.
        /// </summary>
        public static void AddScene(string name, Action builder) => _builders[name] = builder;

        /// <summary>
        /// Happens at the end of the frame, or at once outside a frame; an unknown name changes
        /// nothing.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!_builders.ContainsKey(name))
            {
                Console.Error.WriteLine($"No scene named '{name}' is registered");
                return;
            }

            _pending = name;

            if (!Engine.inFrame)
            {
                LoadPending();
            }
        }

        internal static void LoadPending()
        {
            if (_pending is null)
            {
                return;
            }

            Engine.objects.Clear();
            Engine.routines.Clear();
            Physics2D.contacts.Clear();
            activeScene = _pending;
            _pending = null;
            _builders[activeScene]();
        }
    }
}
