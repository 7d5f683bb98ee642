/*
 * Feedback form that swaps to a confirmation panel and sends the name, email and text as query
 * parameters of one asynchronous GET request.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace Asteroid_Command
{
    public partial class FeedBack : UserControl
    {
        string feedbackServer = "www.games.example";
        string baseURL = @"/";

        public FeedBack()
        {
            InitializeComponent();
        }

        private void ButtonSendFeedback_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation appears before the request is made, so the user sees it whatever
            // the upload's outcome.
            FeedbackSent.Visibility = System.Windows.Visibility.Visible;
            ProvideFeedback.Visibility = System.Windows.Visibility.Collapsed;

            UploadFeedback();
        }

        private void UploadFeedback()
        {
            WebClient web = new WebClient();
            web.DownloadStringCompleted += new DownloadStringCompletedEventHandler(HTTPUploaded);
            // Each field goes through Uri.EscapeDataString, so characters such as spaces, & or =
            // in the user's text cannot break the query string.
            web.DownloadStringAsync(new Uri("http://" + this.feedbackServer + this.baseURL + @"API_SetFeedback.aspx?GameName=Asteriod_Command&Name=" + Uri.EscapeDataString(textBoxName.Text) + "&Email=" + Uri.EscapeDataString(textBoxEmail.Text) + "&Feedback=" + Uri.EscapeDataString(textBoxFeedback.Text) + "&HackingThis=IsNotVeryHardSoWhyTry"));
        }

        /// <summary>
        /// Runs when the request finishes; its result is not reported to the user.
        /// </summary>
        private static void HTTPUploaded(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error != null)
            {

            }
        }

        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

    }
}
