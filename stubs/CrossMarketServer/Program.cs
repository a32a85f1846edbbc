// Stand-in for the cross-marketing server's process: serves CrossMarketServer on 127.0.0.1 at the port given.
using System;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5055;
        CrossMarketServer.Start(port);
        Console.WriteLine("Cross-marketing server stand-in on http://127.0.0.1:" + port + " (Ctrl+C stops)");
        Thread.Sleep(Timeout.Infinite);
    }
}
