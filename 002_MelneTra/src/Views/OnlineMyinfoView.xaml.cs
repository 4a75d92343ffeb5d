/*
 * Code-behind for OnlineMyinfoView; it just loads its markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineMyinfoView : UserControl
    {
        public OnlineMyinfoView()
        {
            InitializeComponent();
        }
    }
}
