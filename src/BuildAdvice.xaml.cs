/*
 * Panel that starts a level's play phase from building mode, but only once at least one satellite
 * exists; otherwise it shows a warning.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace Asteroid_Command
{
    public partial class BuildAdvice : UserControl
    {
        public BuildAdvice()
        {
            InitializeComponent();
        }

        private void ButtonStartLevel_Click(object sender, RoutedEventArgs e)
        {
            // With zero satellites the state is left unchanged and the warning stays visible until
            // a later click succeeds.
            if (Game.numberOfsatellites > 0)
            {
                Game.levelState = Game.LevelStates.Playing;
                
                this.TextWarning.Visibility = System.Windows.Visibility.Collapsed;

                Game.isInitalLevelForceApplied = false;
            }
            else
            {
                this.TextWarning.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
