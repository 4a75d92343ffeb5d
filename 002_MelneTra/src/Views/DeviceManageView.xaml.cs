/*
 * Code-behind for the device management view; it only loads the markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class DeviceManageView : UserControl
    {
        public DeviceManageView()
        {
            InitializeComponent();
        }
    }
}
