// The engine's part: registers the scenes, loads the menu, then runs typed commands, one a line,
// until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    const string Commands = "Commands: click NAME | axis NAME VALUE | press NAME | wait SECONDS | show";

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Console.WriteLine(Commands);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Clicks a button on screen by its name; false when none is.</summary>
    public static bool Click(string name)
    {
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        button?.onClick.Invoke();
        return button != null;
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float value = 0;
        bool number = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        switch ((words.FirstOrDefault(), words.Length))
        {
            case ("click", 2):
                if (!Click(words[1]))
                {
                    Console.WriteLine("No button " + words[1] + " on screen.");
                }
                break;
            case ("axis", 3) when number:
                Input.SetAxis(words[1], value);
                break;
            case ("press", 2):
                Input.PressButton(words[1]);
                Engine.Step();
                break;
            case ("wait", 2) when number:
                Engine.Run(value);
                break;
            case ("show", 1):
                Show();
                break;
            default:
                Console.WriteLine(Commands);
                break;
        }
    }

    static void Show()
    {
        Console.WriteLine($"{SceneManager.GetActiveScene().name}, {Time.time:0.00} s:");
        foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            Show(root, "  ");
        }
    }

    static void Show(Transform t, string indent)
    {
        Console.WriteLine(indent + t.gameObject.Describe());
        foreach (Transform child in Object.FindObjectsOfType<Transform>().Where(c => c.parent == t))
        {
            Show(child, indent + "  ");
        }
    }
}
