using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace Asteroid_Command
{
    public partial class HighScoreList : UserControl
    {
        public HighScoreList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills ten fixed name and score slots; any entries past the tenth are ignored.
        /// </summary>
        public void UpdateHighScoreList()
        {
            int score = 0;
            // Names and scores are walked separately, so lists of different lengths still fill
            // whatever slots they reach.
            foreach (string s in HighScoreHandler.HighScoreName)
            {
                string temp = s;
                // An empty name is shown as "-" so the slot is not blank.
                if (temp == "") temp = "-";
                if (score == 0) txtScoreName0.Text = temp;
                else if (score == 1) txtScoreName1.Text = temp;
                else if (score == 2) txtScoreName2.Text = temp;
                else if (score == 3) txtScoreName3.Text = temp;
                else if (score == 4) txtScoreName4.Text = temp;
                else if (score == 5) txtScoreName5.Text = temp;
                else if (score == 6) txtScoreName6.Text = temp;
                else if (score == 7) txtScoreName7.Text = temp;
                else if (score == 8) txtScoreName8.Text = temp;
                else if (score == 9) txtScoreName9.Text = temp;

                score++;
            }
            score = 0;
            foreach (string s in HighScoreHandler.HighScoreScore)
            {
                string temp = s;
                // An empty score is shown as "0".
                if (temp == "") temp = "0";

                if (score == 0) txtScore0.Text = temp;
                else if (score == 1) txtScore1.Text = temp;
                else if (score == 2) txtScore2.Text = temp;
                else if (score == 3) txtScore3.Text = temp;
                else if (score == 4) txtScore4.Text = temp;
                else if (score == 5) txtScore5.Text = temp;
                else if (score == 6) txtScore6.Text = temp;
                else if (score == 7) txtScore7.Text = temp;
                else if (score == 8) txtScore8.Text = temp;
                else if (score == 9) txtScore9.Text = temp;

                score++;
            }
               
        }
    }
}
