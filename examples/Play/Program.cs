/*
 * Drives the game from standard input. It registers the scene list, loads scene 0 and runs one
 * frame. It then reads one command per line, turning each into button, axis or key input plus
 * frames, until input ends or a quit is requested. The show command prints the loaded scene, the
 * player's position and the active UI trees under the two canvas roots, indented two spaces per
 * level.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine player's part: loads scene 0 of the build list and runs frames, turning typed lines
/// into input until the input ends or the game quits.
/// </summary>
public static class Program
{
    const int FramesPerSecond = 60;

    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel(0);
        Host.Frame();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
        }
    }

    static void Run(string line)
    {
        // The line splits into at most two parts, the command and the rest of the line, so "axis
        // Horizontal 1" gives "axis" and "Horizontal 1".
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            // The button is down for exactly one frame and is released before the next command is
            // read.
            case "press":
                Host.SetButton(argument, true);
                Host.Frame();
                Host.SetButton(argument, false);
                break;
            case "hold":
                Host.SetButton(argument, true);
                break;
            case "release":
                Host.SetButton(argument, false);
                break;
            case "axis":
                string[] axis = argument.Split(' ');
                // Invariant culture keeps "0.5" meaning one half whatever the machine's locale.
                Host.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(argument));
                Host.Frame();
                break;
            case "wait":
                // Seconds become whole frames at 60 per second, rounded: wait 1.5 runs 90 frames,
                // while wait 0.005 gives 0.3, which rounds to no frame at all. A quit request ends
                // the loop early.
                int frames = (int)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) * FramesPerSecond);
                for (int i = 0; i < frames && !Host.QuitRequested; i++)
                {
                    Host.Frame();
                }
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine("Commands: press|hold|release <button>, axis <name> <value>, key <KeyCode>, wait <seconds>, show");
                break;
        }
    }

    // Prints what the screen shows: the scene, the player's position and the active UI objects.
    static void Show()
    {
        Console.WriteLine("Scene: " + Application.loadedLevel + " " + Scenes.NameOf(Application.loadedLevel));
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            Console.WriteLine("Player at " + player.transform.position);
        }
        foreach (string canvas in new[] { "UserInterface", "Canvas" })
        {
            GameObject root = GameObject.Find(canvas);
            if (root != null)
            {
                Print(root.transform, 0);
            }
        }
    }

    static void Print(Transform t, int depth)
    {
        // An inactive object hides its whole subtree, because its children are never visited.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        Outline outline = t.GetComponent<Outline>();
        // Newlines in a label become " / " so each object stays on one output line. An enabled
        // Outline marks the selected button, and a text colour whose red and green are both
        // exactly 0.5 marks a greyed-out label.
        Console.WriteLine(new string(' ', depth * 2) + t.gameObject.name
            + (text != null && text.text != "" ? ": " + text.text.Replace("\n", " / ") : "")
            + (outline != null && outline.enabled ? "  <selected>" : "")
            + (text != null && text.color.r == 0.5f && text.color.g == 0.5f ? "  (greyed out)" : ""));
        foreach (Transform child in t)
        {
            Print(child, depth + 1);
        }
    }
}
