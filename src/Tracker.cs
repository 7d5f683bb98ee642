using System;
using System.Net;

namespace Asteroid_Command
{
    /// <summary>
    /// Reports to the game's server that a feature was used, and on which host.
    /// </summary>
    public static class Tracker
    {
        static string trackerServer = "www.games.example";
        static string baseURL = @"/";

        public static void TrackFeature(string feature, string hostName)
        {
            WebClient web = new WebClient();
            web.DownloadStringAsync(new Uri("http://" + trackerServer + baseURL + @"API_TrackFeature.aspx?GameName=Asteriod_Command&Feature=" + Uri.EscapeDataString(feature) + "&Host=" + Uri.EscapeDataString(hostName)));
        }
    }
}
