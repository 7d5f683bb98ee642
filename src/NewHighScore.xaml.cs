/*
 * A panel that takes the player's name, uploads it with the current score and then hides itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Asteroid_Command
{
    public partial class NewHighScore : UserControl
    {
        public bool isNewHighScoreEntered = false;
        public NewHighScore()
        {
            InitializeComponent();

            // Passing true makes the handler run even after the text box has handled the click
            // itself, which it would otherwise swallow.
            textBoxHighScorePlayerName.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(textBoxHighScorePlayerName_MouseLeftButtonDown), true);
        }


        private void ButtonSaveHighScore_Click(object sender, RoutedEventArgs e)
        {
            // Neither the placeholder nor an empty name is uploaded, and the panel stays visible
            // until a real name is given.
            if (textBoxHighScorePlayerName.Text != "Enter your name" && textBoxHighScorePlayerName.Text != "")
            {
                HighScoreHandler.UploadNewHighScore(textBoxHighScorePlayerName.Text, Game.playerScore);
                this.Visibility = Visibility.Collapsed;
            }
        }
        public void setFocus()
        {
        }

        private void textBoxHighScorePlayerName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears the placeholder on a click and leaves typed text alone.
            if (textBoxHighScorePlayerName.Text == "Enter your name")
            {
                textBoxHighScorePlayerName.Text = "";
            }
        }
    }
}
