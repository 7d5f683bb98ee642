// The game as a player meets it: the program's host page with the game server stand-in behind
// the proxy setting. Disposing it fails the test if an error was reported to the page.
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GamePage : IDisposable
{
    public const int ServerPort = 18090;
    static GameServer server;
    static StringWriter serverLog = new StringWriter();

    StringWriter output = new StringWriter();
    PluginHost host;
    int serverLogStart;
    public bool errorExpected;

    public GamePage() : this(ServerPort)
    {
    }

    public GamePage(int proxyPort)
    {
        if (server == null)
        {
            server = new GameServer(ServerPort, TextWriter.Synchronized(serverLog));
            server.Start();
        }
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + proxyPort);
        serverLogStart = ServerLog().Length;
        host = new PluginHost(output);
        host.Start();
    }

    // What the commands printed.
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            host.Command(command);
        }
        return output.ToString().Substring(from);
    }

    // Runs frames until the screen shows the text, and returns that screen.
    public string WaitFor(string text, int frames)
    {
        for (int i = 0; i < frames; i += 10)
        {
            string screen = Do("wait 10", "show");
            if (screen.Contains(text)) return screen;
        }
        throw new Exception("not shown within " + frames + " frames: " + text + "\n" + Do("show"));
    }

    // What the game server printed since this page opened, after waiting for the text.
    public string WaitForServer(string text, int frames)
    {
        for (int i = 0; i < frames && !ServerLog().Substring(serverLogStart).Contains(text); i++)
        {
            Do("wait 1");
        }
        return ServerLog().Substring(serverLogStart);
    }

    static string ServerLog()
    {
        lock (serverLog) return serverLog.ToString();
    }

    public string SkipIntro()
    {
        return Do("down", "wait 2", "up", "wait 2", "show");
    }

    public string StartBuilding()
    {
        SkipIntro();
        return Do("click ButtonStartBuildMode", "wait 2", "show");
    }

    public string StartLevel()
    {
        StartBuilding();
        return Do("click ButtonBuy", "wait 2", "click ButtonStartLevel", "wait 2", "show");
    }

    // In build mode with no gun: Start level is refused with the warning, then a bought gun starts play.
    public void StartingNeedsAGun()
    {
        string screen = Do("click ButtonStartLevel", "wait 2", "show");
        Assert.Contains("Build at least one satellite gun first.", screen);
        Assert.Contains("[Start level]", screen);
        screen = Do("click ButtonBuy", "wait 2", "click ButtonStartLevel", "wait 30", "show");
        Assert.DoesNotContain("[Start level]", screen);
        Assert.DoesNotContain("Build at least one satellite gun first.", screen);
    }

    // A number on the screen: the one after the label.
    public static long Number(string screen, string label)
    {
        MatchCollection found = Regex.Matches(screen, Regex.Escape(label) + @"([0-9,.]+)");
        Assert.NotEmpty(found);
        return long.Parse(Regex.Replace(found[found.Count - 1].Groups[1].Value, "[,.]", ""));
    }

    // Where the things on a named canvas are: count, then x and y of each.
    public static double[] Canvas(string screen, string name)
    {
        MatchCollection found = Regex.Matches(screen, "^" + name + ": (.*)$", RegexOptions.Multiline);
        Assert.NotEmpty(found);
        MatchCollection numbers = Regex.Matches(found[found.Count - 1].Groups[1].Value, "-?[0-9]+");
        double[] values = new double[numbers.Count];
        for (int i = 0; i < values.Length; i++) values[i] = double.Parse(numbers[i].Value);
        return values;
    }

    public void Dispose()
    {
        host.Stop();
        if (!errorExpected)
        {
            Assert.DoesNotContain("page:", output.ToString());
        }
    }
}
