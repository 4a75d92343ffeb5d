/*
 * Code-behind for the notice view; it only loads the markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineNoticeView : UserControl
    {
        public OnlineNoticeView()
        {
            InitializeComponent();
        }
    }
}
