/*
 * Level intro panel whose button moves the shared game state from the level description to
 * building mode and hides itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Asteroid_Command
{
    public partial class LevelStartUI : UserControl
    {
        public LevelStartUI()
        {
            InitializeComponent();
        }

        private void ButtonStartBuildMode_Click(object sender, RoutedEventArgs e)
        {
            Game.levelState = Game.LevelStates.Building;
            this.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
