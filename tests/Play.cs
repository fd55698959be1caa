// Drives the example's scenes through the stand-in's input and frames, as a player would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using WeldaVik.Utility;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static GameManager Level()
    {
        UnityEngine.Random.InitState(7);
        Input.ResetInputAxes();
        Application.quitRequested = false;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Assert.True(Host.Click("Play"));
        return Object.FindObjectOfType<GameManager>();
    }

    public static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);

    public static PlayerController Player(int index) => Object.FindObjectsOfType<PlayerController>().First(p => p.Index == index);

    public static string Text(string name) => Find<TMPro.TextMeshProUGUI>(name).text;

    public static int Ghosts => Object.FindObjectsOfType<GhostFeedback>().Count(g => g.IsVisible);

    public static bool Played(string clip) => Object.FindObjectsOfType<AudioSource>().Any(a => a.clip?.name == clip);

    /// <summary>Moves the player by dx, then by dy, at 0.06 a frame, so that it faces the last way it went.</summary>
    public static void Walk(int index, float dx, float dy)
    {
        foreach ((string axis, float distance) in new[] { (Controls.CONTROL_HORIZONTAL[index], dx), (Controls.CONTROL_VERTICAL[index], dy) })
        {
            for (float left = distance; Math.Abs(left) > 1e-4f; left -= Math.Clamp(left, -0.06f, 0.06f))
            {
                Input.SetAxis(axis, Math.Clamp(left, -0.06f, 0.06f) / 0.06f);
                Engine.Step();
            }
            Input.SetAxis(axis, 0);
            Engine.Step();
        }
        Engine.Step();
    }

    public static void Press(string button, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Input.PressButton(button);
            Engine.Step();
        }
    }

    /// <summary>Asks GameManager to start the source's event, as the light bulb does.</summary>
    public static void Break(GhostEventSource source) => EventManager.TriggerEvent(EventID.GhostEventStart, source);
}
