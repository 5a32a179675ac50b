// The engine's part of the game without Unity: registers the scene builders, loads "Loading", then plays typed commands
// from standard input (one a line) until the input ends or the game quits. `--fast` runs waits without pacing to the clock.
using System;
using UnityEngine;

namespace Example {
public static class Program {
    public static void Main(string[] args) {
        var host = new Host(paced: Array.IndexOf(args, "--fast") < 0);
        Host.RegisterScenes();
        host.Load("Loading");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) host.Execute(line);
    }
}
}
