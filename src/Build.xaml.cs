/*
 * User control whose whole layout is defined in XAML; the constructor only loads it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Asteroid_Command
{
    public partial class Build : UserControl
    {
        public Build()
        {
            InitializeComponent();
        }
    }
}
