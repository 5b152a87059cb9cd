// The example program: starts the game on the stand-in engine at a build index (0 unless given)
// and plays it from typed commands, one a line; time advances only through them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DarkTonic.MasterAudio;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every frame the program runs has this length, so one second of game time is 60 frames.
    /// </summary>
    const float FrameLength = 1f / 60;

    public static void Main(string[] args)
    {
        Scenes.Register();
        var quit = false;
        // Quitting only sets the flag, so the loop ends after the command that caused it has
        // finished.
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
        // One frame runs before any command is read, so the load asked for above can take place;
        // after this, frames run only through commands.
        Engine.Frame(FrameLength);
        string line;
        // The loop also ends when input runs out, because ReadLine then gives null.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
        }
    }

    static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // The caller trims the line, so the first word starts at index 0 and the rest is
        // everything after it: "slide SliderMusic 0.25" gives "SliderMusic 0.25".
        var rest = line.Substring(words[0].Length).Trim();
        float number;
        KeyCode key;
        switch (words[0])
        {
            case "wait" when float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out number):
                // Seconds are rounded to whole frames: "wait 0.5" gives 30 frames and "wait 2.5"
                // gives 150. Zero, negative or tiny values give no frame, and the return skips the
                // extra frame at the end.
                for (int i = (int)Math.Round(number / FrameLength); i > 0; i--) Engine.Frame(FrameLength);
                return;
            // An unparsed key name fails the when clause and falls through to the unknown-command
            // reply.
            case "key" when Enum.TryParse(rest, out key):
                Engine.PressKey(key);
                break;
            case "click":
                var button = Find<Button>(rest);
                if (button == null) return;
                button.onClick.Invoke();
                break;
            // The last word is the value and the words between are the object name, so names with
            // spaces work: "slide Slider Music 0.5" looks up "Slider Music".
            case "slide" when words.Length > 2 && float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out number):
                var slider = Find<Slider>(string.Join(" ", words.Skip(1).Take(words.Length - 2)));
                if (slider == null) return;
                slider.value = number;
                break;
            case "mouse" when words.Length == 3:
                // float.Parse throws on a word that is not a number, and nothing here catches it.
                Engine.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(rest);
                return;
            default:
                Console.WriteLine("? unknown command: " + line);
                return;
        }
        // Key, click, slide and mouse commands end with one frame so that their effect is
        // processed. A failed lookup returns early and runs no frame.
        Engine.Frame(FrameLength);
    }

    static T Find<T>(string name) where T : Component
    {
        var go = GameObject.Find(name);
        // A missing object and an object without a T both give null, with one message for either
        // case.
        var component = go == null ? null : go.GetComponent<T>();
        if (component == null) Console.WriteLine("? no active object {0} with a {1}", name, typeof(T).Name);
        return component;
    }

    static void Show(string name)
    {
        // When GameObject.Find gives nothing, every live object is searched by exact name, so show
        // can still report an object that Find does not return.
        var go = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
        if (go == null)
        {
            Console.WriteLine("? no object " + name);
            return;
        }
        // The report always starts with the active state and position, then adds one part for each
        // known component present, e.g. "Life: active at (...), value 100".
        var parts = new List<string> { go.activeInHierarchy ? "active" : "inactive", "at " + go.transform.position };
        var text = go.GetComponent<Text>();
        if (text != null) parts.Add("text \"" + text.text + "\"");
        var label = go.GetComponent<UILabel>();
        if (label != null) parts.Add("label \"" + label.text + "\"");
        var slider = go.GetComponent<Slider>();
        if (slider != null) parts.Add("value " + slider.value);
        // The image may sit on a child, and the first one found is reported.
        var image = go.GetComponentInChildren<Image>();
        if (image != null) parts.Add("fill " + image.fillAmount);
        var camera = go.GetComponent<Camera>();
        if (camera != null) parts.Add(string.Format("camera {0} size {1} {2}", camera.rect, camera.orthographicSize, camera.enabled ? "on" : "off"));
        var element = go.GetComponent<UIElement>();
        if (element != null) parts.Add(element.IsVisible ? "visible" : "hidden");
        var playlist = go.GetComponent<PlaylistController>();
        if (playlist != null) parts.Add(string.Format("playlist {0} {1} volume {2}", playlist.CurrentPlaylist, playlist.IsPlaying ? "playing" : "stopped", playlist.PlaylistVolume));
        var audio = go.GetComponent<MasterAudio>();
        // Each bus adds its own part.
        if (audio != null) parts.AddRange(audio.GroupBuses.Select(b => string.Format("bus {0} volume {1}", b.name, b.volume)));
        Console.WriteLine(name + ": " + string.Join(", ", parts));
    }
}
