/*
 * Shows the selected gun's level and an upgrade button priced at ten times the next level, hidden
 * once the gun reaches level 5.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Asteroid_Command
{
    public partial class Upgrades : UserControl
    {
        Gun selectedGun;

        public Upgrades()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before any click, since the click handler reads the gun stored here; level 2
        /// shows "Upgrade to Level 3 30$".
        /// </summary>
        public void Update(Gun selectedGun_)
        {
            selectedGun = selectedGun_;
            Heading.Text = "Level " + selectedGun.level.ToString();

            if (selectedGun.level < 5)
            {
                ButtonUpgrade.Content = "Upgrade to Level " + (selectedGun.level + 1) + " " + ((selectedGun.level + 1) * 10).ToString() + "$";
                ButtonUpgrade.Visibility = Visibility.Visible;
            }
            else
            {
                ButtonUpgrade.Visibility = Visibility.Collapsed;
            }
        }

        private void ButtonUpgrade_Click(object sender, RoutedEventArgs e)
        {
            // Rechecks price and level cap at click time, so a stale label cannot buy past level
            // 5.
            if (Game.playerMoney >= ((selectedGun.level + 1) * 10) && selectedGun.level < 5)
            {
                selectedGun.Upgrade();
            }
        }        
    }
}
