// Plain stand-in for the Unity engine: the frame loop, time, input, scenes and the console, with
// the calls the host uses to run frames and feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<(MonoBehaviour target, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        /// <summary>
        /// One frame of 0.02 s: pending Starts in creation order, FixedUpdate, the physics step,
        /// Update, then due Invokes and coroutines.
        /// </summary>
        public static void Step()
        {
            Time.frameCount++;
            Input.BeginFrame();
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours.Where(b => b.m_Live && !b.m_Started))
            {
                b.m_Started = true;
                b.SendMessage("Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.m_Live && b.m_Started))
            {
                b.SendMessage("FixedUpdate");
            }
            Physics2D.Step(0.02f);
            foreach (MonoBehaviour b in behaviours.Where(b => b.m_Live && b.m_Started))
            {
                b.SendMessage("Update");
            }
            foreach (var invoke in s_Invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray())
            {
                s_Invokes.Remove(invoke);
                invoke.target.SendMessage(invoke.method);
            }
            foreach (Coroutine c in s_Coroutines.Where(c => c.m_ResumeFrame < Time.frameCount && c.m_ResumeTime <= Time.time).ToArray())
            {
                if (s_Coroutines.Contains(c))
                {
                    c.Step();
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int frames = Mathf.RoundToInt(seconds / 0.02f); frames > 0 && !Application.quitRequested; frames--)
            {
                Step();
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal int m_ResumeFrame;
        internal float m_ResumeTime;

        internal void Step()
        {
            try
            {
                if (m_Routine.MoveNext())
                {
                    m_ResumeFrame = Time.frameCount;
                    m_ResumeTime = Time.time + ((m_Routine.Current as WaitForSeconds)?.m_Seconds ?? 0f);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            Engine.s_Coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time => frameCount * 0.02f;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static HashSet<string> s_Pressed = new HashSet<string>(), s_Down = new HashSet<string>();

        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float value) ? value : 0f;

        /// <summary>True only during the frame after the host pressed the button.</summary>
        public static bool GetButtonDown(string buttonName) => s_Down.Contains(buttonName);

        public static void ResetInputAxes()
        {
            s_Axes.Clear();
            s_Pressed.Clear();
            s_Down.Clear();
        }

        /// <summary>The host holds an axis at a value until it sets it again.</summary>
        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;

        public static void PressButton(string buttonName) => s_Pressed.Add(buttonName);

        internal static void BeginFrame()
        {
            s_Down = s_Pressed;
            s_Pressed = new HashSet<string>();
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; set; }
        public static bool isPlaying => !quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> s_Builders = new Dictionary<int, (string, Action)>();
        static Scene s_Active;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static bool s_Loading;

        /// <summary>The host registers each scene as a builder that creates its objects in code.</summary>
        public static void AddScene(int buildIndex, string name, Action build) => s_Builders[buildIndex] = (name, build);

        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (!s_Builders.TryGetValue(sceneBuildIndex, out var scene))
            {
                Debug.LogError("Scene " + sceneBuildIndex + " is not in the build");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                go.SetActive(false);
            }
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                go.m_Components.ForEach(c => c.m_Destroyed = true);
            }
            s_Objects.Clear();
            Engine.s_Invokes.Clear();
            Engine.s_Coroutines.Clear();
            s_Active = new Scene { buildIndex = sceneBuildIndex, name = scene.name };
            // Awake waits until the builder has set every field, then runs in creation order.
            s_Loading = true;
            try
            {
                scene.build();
            }
            finally
            {
                s_Loading = false;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                go.RefreshComponents();
            }
        }

        public static void LoadScene(string sceneName) => LoadScene(s_Builders.Where(s => s.Value.name == sceneName).Select(s => s.Key).DefaultIfEmpty(-1).First());
    }
}
