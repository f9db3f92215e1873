/*
 * Drives the headless game from text commands. Main starts the first scene with a save folder. It
 * then reads stdin one line at a time until input ends or the game asks to quit, and finally
 * destroys everything through Host.Shutdown. Each command changes the simulated input or time
 * through Host and then runs frames, so the game sees it as a normal frame would. Objects are
 * named by their slash-joined hierarchy path. The screen dump lists every active Text or TextMesh,
 * then counts of tagged and cloned objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the headless build: loads the first scene (MapManager on a new object), runs
/// frames, feeds the commands read from stdin and prints the screen as text.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // With no argument, saves go to a "save" folder, which is taken relative to the working
        // directory and made absolute in Start.
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Command(line, Console.Out);
        }
        Host.Shutdown();
        return 0;
    }

    /// <summary>
    /// Loads the first scene as Unity would and runs its first frame.
    /// </summary>
    public static void Start(string saveDir)
    {
        Host.PersistentDataPath = Path.GetFullPath(saveDir);
        new GameObject("Map").AddComponent<MapManager>();
        Host.Frame();
    }

    /// <summary>
    /// Runs one command line (see README); what it prints goes to output.
    /// </summary>
    public static void Command(string line, TextWriter output)
    {
        int comment = line.IndexOf('#');
        // Text after '#' is dropped, and a null separator splits on any whitespace without empty
        // parts. So "  click Map/Ok  # go" gives ["click", "Map/Ok"], and blank or comment-only
        // lines do nothing.
        string[] word = (comment >= 0 ? line.Substring(0, comment) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
        {
            return;
        }
        switch (word[0])
        {
            case "wait":
                // The 0.0001 margin stops float rounding from adding a frame: "wait 0.1" at 1/30 s
                // per frame runs 3 frames, because about 0.09999 is not below 0.0999.
                float end = Time.time + Number(word[1]);
                while (Time.time < end - 0.0001f && !Host.QuitRequested)
                {
                    Host.Frame();
                }
                break;
            case "click":
                // The optional index is zero-based among the matches in creation order, so "click
                // Coin 2" hits the third match.
                Click(word[1], word.Length > 2 ? int.Parse(word[2]) : 0, output);
                break;
            case "touch":
                // One frame follows each input step so the game's Update sees the down or up flag
                // before the frame clears it.
                Host.TouchDown(new Vector3(Number(word[1]), Number(word[2]), 0));
                Host.Frame();
                break;
            case "drag":
                Host.TouchMove(new Vector3(Number(word[1]), Number(word[2]), 0));
                Host.Frame();
                break;
            case "release":
                Host.TouchUp();
                Host.Frame();
                break;
            case "key":
                // Enum.Parse without ignoreCase is case-sensitive, so the name must match a
                // KeyCode member exactly, as in "Escape".
                Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
                Host.Frame();
                break;
            case "pause":
                // Pause and resume only send the message and run no frame.
                Host.Pause();
                break;
            case "resume":
                Host.Resume();
                break;
            case "screen":
                PrintScreen(output);
                break;
            default:
                output.WriteLine("! unknown command: " + word[0]);
                break;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    static void Click(string path, int index, TextWriter output)
    {
        // A path matches exactly or as a suffix at a slash, so "Ok" matches "Canvas/Ok" but not
        // "Canvas/BtnOk".
        GameObject target = Host.Objects.Where(go => go.activeInHierarchy)
            .Where(go => { string p = PathOf(go); return p == path || p.EndsWith("/" + path); })
            .Skip(index).FirstOrDefault();
        if (target == null)
        {
            output.WriteLine("! nothing to click: " + path);
            return;
        }
        Host.Click(target);
        Host.Frame();
    }

    static void PrintScreen(TextWriter output)
    {
        output.WriteLine("== screen ==");
        // Ordinal sorting keeps the count lines in the same order on every machine.
        SortedDictionary<string, int> counts = new SortedDictionary<string, int>(StringComparer.Ordinal);
        foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy).ToList())
        {
            Text text = go.GetComponent<Text>();
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (text != null || mesh != null)
            {
                output.WriteLine(PathOf(go) + ": " + (text != null ? text.text : mesh.text));
            }
            // Each object adds up to two keys: its tag unless untagged, and its name if it ends in
            // "(Clone)". Two tagged "Coin(Clone)" objects print both "count Coin: 2" and "count
            // Coin(Clone): 2".
            foreach (string key in new[] { string.IsNullOrEmpty(go.tag) || go.tag == "Untagged" ? null : go.tag, go.name.EndsWith("(Clone)") ? go.name : null })
            {
                if (key != null)
                {
                    counts.TryGetValue(key, out int n);
                    counts[key] = n + 1;
                }
            }
        }
        foreach (KeyValuePair<string, int> count in counts)
        {
            output.WriteLine("count " + count.Key + ": " + count.Value);
        }
    }
}
