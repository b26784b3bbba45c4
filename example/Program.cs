// The start: plays Unity's part for the runner scene. Each line of standard input is a KeyCode
// name, pressed on the next frame and that frame run, or a number of seconds to run; a status line
// follows each. At the end of input the application quits.
using System;
using System.Globalization;
using UnityEngine;

RunnerScene scene = RunnerScene.Build();

string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (double.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
    {
        RunnerScene.Run(seconds);
    }
    else if (Enum.TryParse(line, out KeyCode key) && Enum.IsDefined(key))
    {
        Host.PressKey(key);
        Host.RunFrame();
    }
    else
    {
        Console.WriteLine("Not a key or a number of seconds: " + line);
    }

    Console.WriteLine(scene.Status());
}

Host.Quit();
