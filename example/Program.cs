using System;
using UnityEngine;

// Starts the game and reads commands from standard input, one a line, until the input ends or the game quits.
public static class Program
{
    public static int Main(string[] args)
    {
        int seed = Environment.TickCount & int.MaxValue;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed)) i++;
            else
            {
                Console.Error.WriteLine("usage: dotnet run --project example [-- --seed N]");
                return 2;
            }
        }
        Console.WriteLine("seed " + seed);
        var host = Host.Start(seed);
        // The title's intro plays before the player can tap anything.
        Console.WriteLine(host.Execute("wait 1.5"));
        Console.WriteLine(host.Execute("show"));
        Console.WriteLine(Host.Usage);
        string line;
        while (!host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
            Console.WriteLine(host.Execute(line));
        }
        Engine.Quit();
        if (host.QuitRequested) Console.WriteLine("quit");
        return 0;
    }
}
