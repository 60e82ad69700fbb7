using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads the level, plays each line of standard input as frames and
/// prints what a player would see after it.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 60f;
    static readonly string[] Buttons = { "ProjectileButton", "RocketButton", "DashButton", "ShieldButton", "ActivatorButton", "NoteButton1", "NoteButton2", "NoteButton3", "NoteButton4" };
    static readonly string[] Axes = { "HorizontalP1", "VerticalP1" };
    static float time;

    static void Main()
    {
        Level.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Play(line))
            {
                Console.Error.WriteLine("cannot read: " + line);
                continue;
            }
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "t = {0:0.00} s", time));
            foreach (string drawn in Engine.Draw()) Console.WriteLine("  " + drawn);
        }
    }

    /// <summary>
    /// "30 HorizontalP1=1 ProjectileButton" runs 30 frames holding the axis at 1 and the button,
    /// which is down on the first of them. False, and nothing run, for a line that can't be read.
    /// </summary>
    public static bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || !int.TryParse(words[0], out int frames) || frames < 0) return false;
        var buttons = new List<string>();
        var axes = new Dictionary<string, float>();
        foreach (string word in words.Skip(1))
        {
            string[] pair = word.Split('=');
            if (pair.Length == 1 && Buttons.Contains(word)) buttons.Add(word);
            else if (pair.Length == 2 && Axes.Contains(pair[0]) && float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value) && Math.Abs(value) <= 1f) axes[pair[0]] = value;
            else return false;
        }
        Input.Hold(buttons, axes);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(FrameTime);
            time += FrameTime;
        }
        return true;
    }
}
