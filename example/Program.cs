// The host's part: loads a scene, turns typed lines into frames, held keys and button presses,
// and prints a status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
bool quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene(args.Length > 0 ? args[0] : "Game");

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    if (int.TryParse(words[0], out int frames))
    {
        List<KeyCode> keys = new List<KeyCode>();
        List<float> touches = new List<float>();
        foreach (string word in words[1..])
        {
            // touch@540 holds a touch at screen x 540, and any word that is neither a touch nor a
            // KeyCode name is only reported.
            if (word.StartsWith("touch@") && float.TryParse(word[6..], out float x))
                touches.Add(x);
            else if (Enum.TryParse(word, out KeyCode key))
                keys.Add(key);
            else
                Console.WriteLine("unknown key " + word);
        }
        // Replaces everything held before, so a bare number such as 30 steps 30 frames with every
        // key and touch released.
        Host.Hold(keys, touches);
        for (int i = 0; i < frames && !quit; i++)
            Host.Frame();
    }
    else if (words[0] != "accept" && words[0] != "deny" && words[0] != "play")
    {
        Console.WriteLine("unknown line: " + line);
        continue;
    }
    else if (!Scenes.Press(words[0]))
    {
        Console.WriteLine(words[0] + ": that panel is not shown");
        continue;
    }
    Console.WriteLine(Scenes.Status());
}
