/*
 * Code-behind for the tutorial view; it only loads its markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineTutorialView : UserControl
    {
        public OnlineTutorialView()
        {
            InitializeComponent();
        }
    }
}
