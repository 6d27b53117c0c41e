using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Host
{
    /// <summary>
    /// A player's input for the run, from the file that the setting HOST_INPUT names: one line per event,
    /// "frame press|release path" or "frame move path x [y]" (for example "30 press &lt;Keyboard&gt;/space" or
    /// "40 move &lt;Mouse&gt;/position 100 200"). Each event goes into the input queue so that it is applied
    /// when its frame (counted from 0) starts.
    /// </summary>
    public static class InputScript
    {
        public static void Load(string file)
        {
            var events = new List<(int frame, string[] words)>();
            foreach (var line in File.ReadAllLines(file))
            {
                var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 3 && int.TryParse(words[0], out int frame)) events.Add((frame, words));
            }
            int next = 0;
            void Queue()
            {
                foreach (var (frame, w) in events)
                {
                    if (frame != next) continue;
                    float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
                    switch (w[1])
                    {
                        case "press": InputQueue.Press(w[2]); break;
                        case "release": InputQueue.Release(w[2]); break;
                        case "move" when w.Length > 4: InputQueue.Move(w[2], new Vector2(F(3), F(4))); break;
                        case "move": InputQueue.Move(w[2], F(3)); break;
                        default: throw new FormatException($"{file}: unknown input event '{w[1]}'");
                    }
                }
                next++;
            }
            Queue();
            EngineLoop.FrameEnded += Queue;
        }
    }
}
