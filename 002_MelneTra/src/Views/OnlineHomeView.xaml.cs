/*
 * Code-behind for the online home view; it just loads its markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineHomeView : UserControl
    {
        public OnlineHomeView()
        {
            InitializeComponent();
        }
    }
}
