using System;
using System.Collections.Generic;
using System.Net;

namespace Asteroid_Command
{
    /// <summary>
    /// The high-score list from the game's server, best first, and the upload of a new score.
    /// </summary>
    public static class HighScoreHandler
    {
        static string highScoreServer = "www.games.example";
        static string baseURL = @"/";

        public static List<string> HighScoreName = new List<string>();
        public static List<string> HighScoreScore = new List<string>();

        public static bool isHighScoreDownloaded = false;
        public static bool isHighScoreUploaded = false;

        public static void UpdateHighScoreList()
        {
            isHighScoreDownloaded = false;
            WebClient web = new WebClient();
            web.DownloadStringCompleted += new DownloadStringCompletedEventHandler(HighScoreDownloaded);
            web.DownloadStringAsync(new Uri("http://" + highScoreServer + baseURL + @"API_GetHighScore.aspx?GameName=Asteriod_Command"));
        }

        private static void HighScoreDownloaded(object sender, DownloadStringCompletedEventArgs e)
        {
            // When the server cannot be reached the list stays as it was.
            if (e.Error == null)
            {
                HighScoreName.Clear();
                HighScoreScore.Clear();
                // One line a score: the name, a tab, the score.
                foreach (string line in e.Result.Split('\n'))
                {
                    int tab = line.LastIndexOf('\t');
                    if (tab >= 0)
                    {
                        HighScoreName.Add(line.Substring(0, tab));
                        HighScoreScore.Add(line.Substring(tab + 1));
                    }
                }
            }
            isHighScoreDownloaded = true;
        }

        /// <summary>
        /// A score makes the top ten while fewer than ten are listed, or when it beats the lowest.
        /// </summary>
        public static bool isHighScore(int score)
        {
            if (HighScoreScore.Count < 10)
            {
                return true;
            }
            return score > Convert.ToInt32(HighScoreScore[HighScoreScore.Count - 1]);
        }

        public static void UploadNewHighScore(string name, int score)
        {
            isHighScoreUploaded = false;
            WebClient web = new WebClient();
            web.DownloadStringCompleted += new DownloadStringCompletedEventHandler(HighScoreUploaded);
            web.DownloadStringAsync(new Uri("http://" + highScoreServer + baseURL + @"API_SetHighScore.aspx?GameName=Asteriod_Command&Name=" + Uri.EscapeDataString(name) + "&Score=" + score.ToString()));
        }

        private static void HighScoreUploaded(object sender, DownloadStringCompletedEventArgs e)
        {
            // The list is fetched again so that it shows the new score.
            isHighScoreUploaded = true;
            UpdateHighScoreList();
        }
    }
}
