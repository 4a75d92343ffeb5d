/*
 * Code-behind for the settings view; it just loads its markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineSettingView : UserControl
    {
        public OnlineSettingView()
        {
            InitializeComponent();
        }
    }
}
