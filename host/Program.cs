using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the scenes in 1/60 s frames. Each input line holds KeyCode names and, if it likes, a number
/// of seconds: the keys are held while the line runs and count as pressed on its first frame; a
/// line with no number runs one frame. After each line the texts on screen are printed.
/// </summary>
public static class Program
{
    public static void Main() => Run(Console.In, Console.Out);

    public static void Run(TextReader input, TextWriter output)
    {
        Action<int> loaded = level => output.WriteLine("level " + level);
        Engine.Reset();
        Scenes.Register();
        Engine.LevelLoaded += loaded;
        try
        {
            Engine.LoadLevel(0);
            string line, last = "";
            while (!Engine.quit && (line = input.ReadLine()) != null)
            {
                var keys = new List<KeyCode>();
                float seconds = 0;
                foreach (var word in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) seconds = s;
                    else if (Enum.TryParse<KeyCode>(word, true, out var key)) keys.Add(key);
                    else output.WriteLine("unknown key " + word);
                }
                int frames = Math.Max(1, (int)Math.Round(seconds * 60));
                for (int i = 0; i < frames && !Engine.quit; i++)
                {
                    Input.Hold(keys, i == 0);
                    Engine.Frame();
                }
                var text = Screen();
                if (text != "" && text != last) output.WriteLine(text);
                last = text;
            }
        }
        finally { Engine.LevelLoaded -= loaded; }
    }

    /// <summary>The text of each TextMesh on an active object, with its characterSize.</summary>
    public static string Screen() => string.Join(" | ", UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>()
        .Where(t => t.text != "").Select(t => t.text.Replace('\n', ' ') + " (" + t.characterSize.ToString(CultureInfo.InvariantCulture) + ")"));
}
