/*
 * Code-behind for the charge view; it only loads its markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineChargeView : UserControl
    {
        public OnlineChargeView()
        {
            InitializeComponent();
        }
    }
}
