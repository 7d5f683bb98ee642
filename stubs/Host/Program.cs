// Stand-in for the browser page: the program's start. Runs the game at 60 frames a second and
// reads typed commands, one a line, from standard input; when input ends the game exits.
using System;
using System.Collections.Concurrent;
using System.Threading;

static class Program
{
    static void Main()
    {
        PluginHost host = new PluginHost(Console.Out);
        host.Start();
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool ended = false;
        Thread reader = new Thread(delegate ()
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
            Volatile.Write(ref ended, true);
        });
        reader.IsBackground = true;
        reader.Start();
        while (true)
        {
            string line;
            if (lines.TryDequeue(out line)) host.Command(line);
            else if (Volatile.Read(ref ended) && lines.IsEmpty) break;
            else host.Frame();
        }
        host.Stop();
    }
}
