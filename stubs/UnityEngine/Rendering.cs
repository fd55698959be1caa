// Plain stand-in for the Unity engine: camera, sprites, lights, animator, UI and sound kept as state
// that the host and the tests read. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public override string Describe() => $"camera size {orthographicSize:0.00}";
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        public override string Describe() => "sprite " + sprite?.name;
    }

    /// <summary>Keeps its parameters; a trigger stays set, as nothing consumes it.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => m_Parameters[name] = value;
        public float GetFloat(string name) => m_Parameters.GetValueOrDefault(name);
        public void SetTrigger(string name) => m_Parameters[name] = 1;
        public bool GetBool(string name) => GetFloat(name) != 0;

        public override string Describe() => "animator" + string.Concat(m_Parameters.Select(p => $" {p.Key}={p.Value:0.##}"));
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Counts as playing for its clip's length after Play.</summary>
    public class AudioSource : Behaviour
    {
        float m_PlayedAt = float.NaN;

        public AudioClip clip;
        public float volume = 1, pitch = 1;

        public bool isPlaying => clip != null && Time.time < m_PlayedAt + clip.length;

        public void Play() => m_PlayedAt = Time.time;
        public void Stop() => m_PlayedAt = float.NaN;

        public override string Describe() => isPlaying ? "playing " + clip.name : null;
    }
}

namespace UnityEngine.Experimental.Rendering.LWRP
{
    public class Light2D : Behaviour
    {
        public Color color = Color.white;

        public override string Describe() => enabled ? "light " + color : "light off";
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action m_Calls;

        public void AddListener(Action call) => m_Calls += call;
        public void Invoke() => m_Calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        /// <summary>The button that has the focus, which Select gives.</summary>
        public static Button selected { get; private set; }

        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();

        public void Select() => selected = this;

        public override string Describe() => selected == this ? "button, selected" : "button";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;

        public override string Describe() => $"text \"{text}\"";
    }
}
