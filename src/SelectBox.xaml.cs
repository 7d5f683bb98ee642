/*
 * Loads the control's markup-defined content; no behaviour is added in code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Asteroid_Command
{
    public partial class SelectBox : UserControl
    {
        public SelectBox()
        {
            InitializeComponent();
        }
    }
}
