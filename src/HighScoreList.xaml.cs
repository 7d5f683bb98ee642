/*
 * Fills the ten name and ten score text blocks of the high-score table from the handler's two
 * collections. Both collections are walked separately by position, so the name and score in a row
 * are paired only by index. Empty names show as "-" and empty scores as "0".
 */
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

        public void UpdateHighScoreList()
        {
            int slot = 0;
            // Entries past the tenth are ignored, and if there are fewer than ten, the remaining
            // rows keep whatever text they already had.
            foreach (string s in HighScoreHandler.HighScoreName)
            {
                string temp = s;
                // A blank name becomes "-", so an unused row still shows a placeholder.
                if (temp == "") temp = "-";
                if (slot == 0) txtScoreName0.Text = temp;
                else if (slot == 1) txtScoreName1.Text = temp;
                else if (slot == 2) txtScoreName2.Text = temp;
                else if (slot == 3) txtScoreName3.Text = temp;
                else if (slot == 4) txtScoreName4.Text = temp;
                else if (slot == 5) txtScoreName5.Text = temp;
                else if (slot == 6) txtScoreName6.Text = temp;
                else if (slot == 7) txtScoreName7.Text = temp;
                else if (slot == 8) txtScoreName8.Text = temp;
                else if (slot == 9) txtScoreName9.Text = temp;

                slot++;
            }
            // Reset so the scores start again at row 0.
            slot = 0;
            foreach (string s in HighScoreHandler.HighScoreScore)
            {
                string temp = s;
                // A blank score shows as "0".
                if (temp == "") temp = "0";

                if (slot == 0) txtScore0.Text = temp;
                else if (slot == 1) txtScore1.Text = temp;
                else if (slot == 2) txtScore2.Text = temp;
                else if (slot == 3) txtScore3.Text = temp;
                else if (slot == 4) txtScore4.Text = temp;
                else if (slot == 5) txtScore5.Text = temp;
                else if (slot == 6) txtScore6.Text = temp;
                else if (slot == 7) txtScore7.Text = temp;
                else if (slot == 8) txtScore8.Text = temp;
                else if (slot == 9) txtScore9.Text = temp;

                slot++;
            }
               
        }
    }
}
