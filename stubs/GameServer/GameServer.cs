// Stand-in for the game's web server www.games.example: answers the feedback, feature tracking and
// high score requests the game sends, keeping the high scores in memory and printing one line per request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer
{
    HttpListener listener = new HttpListener();
    TextWriter log;
    Thread thread;
    // Best first; a new score goes after the ones equal to it.
    List<string> names = new List<string>();
    List<int> scores = new List<int>();

    public GameServer(int port, TextWriter log)
    {
        this.log = log;
        // The "+" form also takes proxy-form requests for http://www.games.example/...
        listener.Prefixes.Add("http://+:" + port + "/");
    }

    public void Start()
    {
        listener.Start();
        thread = new Thread(Loop);
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        listener.Stop();
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // stopped
            }
            Handle(context);
        }
    }

    void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        string path = request.Url.AbsolutePath;
        string page = path.Substring(path.LastIndexOf('/') + 1).ToLowerInvariant();
        var query = request.QueryString;
        string answer = "OK";

        if (page == "api_setfeedback.aspx")
        {
            Print("feedback: " + query["Name"] + " <" + query["Email"] + ">: " + query["Feedback"]);
        }
        else if (page == "api_trackfeature.aspx")
        {
            Print("feature: " + query["Feature"] + " host: " + query["Host"]);
        }
        else if (page == "api_sethighscore.aspx")
        {
            string name = query["Name"];
            int score;
            int.TryParse(query["Score"], out score);
            lock (names)
            {
                int i = 0;
                while (i < scores.Count && scores[i] >= score)
                    i++;
                names.Insert(i, name);
                scores.Insert(i, score);
            }
            Print("high score: " + name + " " + score);
        }
        else if (page == "api_gethighscore.aspx")
        {
            StringBuilder sb = new StringBuilder();
            int count = 0;
            lock (names)
            {
                while (count < names.Count && count < 10)
                {
                    sb.Append(names[count] + "\t" + scores[count] + "\n");
                    count++;
                }
            }
            answer = sb.ToString();
            Print("high scores: " + count + " sent");
        }
        else
        {
            response.StatusCode = 404;
            answer = "Not found";
            Print("not found: " + path);
        }

        byte[] body = Encoding.UTF8.GetBytes(answer);
        response.ContentType = "text/plain; charset=utf-8";
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    void Print(string line)
    {
        log.WriteLine(line);
        log.Flush();
    }
}

static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        GameServer server = new GameServer(port, Console.Out);
        server.Start();
        Console.WriteLine("game server listening on http://127.0.0.1:" + port + "/ (use it as the HTTP proxy)");
        Console.Out.Flush();
        Thread.Sleep(Timeout.Infinite);
    }
}
