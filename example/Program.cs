/*
 * Takes the prefs path from --prefs, loads the prefs, starts the game scene and runs one frame. It
 * then turns each input line into a call on Host: wait runs game time, tap clicks a named button,
 * key presses a KeyCode, and pause and resume broadcast OnApplicationPause. Show prints the active
 * texts and buttons. On quit or end of input it broadcasts OnApplicationQuit and saves the prefs
 * to the same file.
 */
using System;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host: does the engine's part for the game. It builds the main scene, runs frames and
/// reads one command a line from standard input until quit or the end of input (see README.md).
/// </summary>
public static class Program
{
    private const string DEFAULT_PREFS = "crash.prefs";

    public static int Main(string[] args)
    {
        string prefs = DEFAULT_PREFS;
        // i + 1 < args.Length reads a value only where one follows, so a trailing --prefs is
        // ignored, and a later --prefs wins over an earlier one.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--prefs")
            {
                prefs = args[i + 1];
            }
        }
        Host.LoadPrefs(prefs);
        GameScene.Start();
        Host.Frame();
        Console.WriteLine("Game started. Commands: wait S, tap NAME, key K, pause, resume, show, quit");

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // The count of 2 keeps the argument whole, so a name with spaces reaches Tap intact;
            // Trim below drops extra spaces left after the command.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Run(words[0], words.Length > 1 ? words[1].Trim() : string.Empty);
            }
        }
        // Reached on quit and at end of input alike.
        Host.Broadcast("OnApplicationQuit");
        Host.SavePrefs(prefs);
        return 0;
    }

    private static void Run(string command, string argument)
    {
        float seconds;
        KeyCode key;
        switch (command)
        {
            case "wait":
                // With the invariant culture, wait 2.5 parses as 2.5 seconds whatever the
                // machine's locale.
                if (float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    Host.Run(seconds);
                }
                else
                {
                    Console.WriteLine("wait takes seconds, e.g. wait 2.5");
                }
                break;
            case "tap":
                Tap(argument);
                break;
            case "key":
                // Case is ignored, so key space finds KeyCode.Space; Enum.TryParse also accepts a
                // number.
                if (Enum.TryParse(argument, true, out key))
                {
                    Host.PressKey(key);
                }
                else
                {
                    Console.WriteLine("no key " + argument);
                }
                break;
            case "pause":
                Host.Broadcast("OnApplicationPause", true);
                break;
            case "resume":
                Host.Broadcast("OnApplicationPause", false);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command " + command + " (wait S, tap NAME, key K, pause, resume, show, quit)");
                break;
        }
    }

    /// <summary>
    /// Clicks a button as a finger would: only an active, interactable one.
    /// </summary>
    private static void Tap(string name)
    {
        GameObject go = Host.Find(name);
        Button button = go != null ? go.GetComponent<Button>() : null;
        // The checks run in order, so a missing object and an object without a Button both print
        // no button.
        if (button == null)
        {
            Console.WriteLine("no button " + name);
        }
        else if (!go.activeInHierarchy)
        {
            Console.WriteLine(name + " is not on screen");
        }
        else if (!button.interactable)
        {
            Console.WriteLine(name + " is not interactable");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    private static void Show()
    {
        Console.WriteLine("--- screen ---");
        // Only objects active in the hierarchy are listed; components other than texts and buttons
        // are skipped silently.
        foreach (Component component in Host.Components<Component>())
        {
            if (!component.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (component is Text)
            {
                Console.WriteLine(component.name + ": " + ((Text)component).text);
            }
            else if (component is TextMeshPro)
            {
                Console.WriteLine(component.name + ": " + ((TextMeshPro)component).text);
            }
            else if (component is Button)
            {
                Console.WriteLine(component.name + ": [button" + (((Button)component).interactable ? "" : ", not interactable") + "]");
            }
        }
    }
}
