/*
 * Code-behind for the online main view; it only loads the markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineMainView : UserControl
    {
        public OnlineMainView()
        {
            InitializeComponent();
        }
    }
}
