/*
 * Game-over screen that types out its caption one letter every 300 ms, playing an explosion sound
 * for each letter, then stops its timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Threading;

namespace Asteroid_Command
{
    public partial class GameOver : UserControl
    {
        string finalText = "GAME OVER";

        int counter;
        DispatcherTimer myDispatcherTimer;

        public GameOver()
        {
            InitializeComponent();
        }

        public void StartTimer()
        {
            // The timer and its Tick handler are created only once, so repeated StartTimer calls
            // do not attach the handler twice.
            if (myDispatcherTimer == null)
            {
                myDispatcherTimer = new DispatcherTimer();
                myDispatcherTimer.Tick += new EventHandler(Tick);
            }

            myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            myDispatcherTimer.Start();
            counter = 0;
        }

        void Tick(object sender, EventArgs e)
        {
            // For the nine-character caption, ticks 1 to 9 reveal one more letter each and the
            // tenth tick stops the timer.
            if (counter < finalText.Length)
            {
                counter++;
                this.TextGameOver.Text = finalText.Substring(0, counter);

                PlaySound("Sounds/Explosion.mp3"); 
            }
            else
            {
                myDispatcherTimer.Stop();
            }
        }

        void PlaySound(string uri)
        {
            // Each call adds a new MediaElement to the container; AutoPlay makes it start as soon
            // as it is loaded.
            MediaElement snd = new MediaElement();
            snd.Source = new Uri(uri, UriKind.Relative);
            snd.AutoPlay = true;
            snd.Position = new TimeSpan(0);
            MediaContainer.Children.Add(snd);
            
        }
    }
}
