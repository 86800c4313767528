// The host: builds the scene, runs 30 frames a second and executes the commands read from stdin.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scene.Build();
        Commands.realTime = true;
        bool quit = false;
        Application.quitting += () => quit = true;

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        for (long frame = 0; ; frame++)
        {
            while (!quit && Time.time >= Commands.waitUntil && lines.TryTake(out string line))
            {
                Console.Out.WriteLine("> " + line);
                Commands.Execute(line);
            }
            bool last = quit || (lines.IsCompleted && Time.time >= Commands.waitUntil);
            Engine.RunFrame();
            if (last) break;
            long due = (frame + 1) * 1000 / 30 - clock.ElapsedMilliseconds;
            if (due > 0) Thread.Sleep((int)due);
        }
    }
}
