// The game's start: builds the scene and runs the frame loop on commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Invariant culture makes float.Parse read "0.5" with a dot and makes Status print its
        // numbers with dots, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene scene = Scene.Build();
        // One frame of 1/60 s runs before the first status line; the pointer and tap commands
        // below also end with one such frame.
        EngineHost.Tick(1 / 60f);
        Console.WriteLine("commands: wait S | down X Y | move X Y | up | tap NAME | quit");
        Console.WriteLine(scene.Status());
        string line;
        // ReadLine gives null at the end of input, which ends the program just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return;
                    case "wait":
                        // Seconds become frames at 60 per second, rounded: "wait 1.5" runs 90
                        // frames, while "wait 0.001" runs none and only prints the status.
                        int frames = (int)Math.Round(float.Parse(words[1]) * 60);
                        for (int i = 0; i < frames; i++)
                        {
                            EngineHost.Tick(1 / 60f);
                        }
                        break;
                    case "down":
                        EngineHost.PointerDown(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
                        EngineHost.Tick(1 / 60f);
                        break;
                    case "move":
                        EngineHost.PointerMove(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
                        EngineHost.Tick(1 / 60f);
                        break;
                    case "up":
                        EngineHost.PointerUp();
                        EngineHost.Tick(1 / 60f);
                        break;
                    case "tap":
                        // Scene.Find prefers the panel on screen; an unknown name prints a
                        // message, and continue skips the status line.
                        GameObject target = scene.Find(words[1]);
                        if (target == null)
                        {
                            Console.WriteLine("no object named " + words[1]);
                            continue;
                        }
                        EngineHost.Tap(target);
                        EngineHost.Tick(1 / 60f);
                        break;
                    default:
                        Console.WriteLine("unknown command: " + words[0]);
                        continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("usage: wait S | down X Y | move X Y | up | tap NAME | quit");
                continue;
            }
            Console.WriteLine(scene.Status());
        }
    }
}
