/*
 * Code-behind for the consult view; it only loads the markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineConsultView : UserControl
    {
        public OnlineConsultView()
        {
            InitializeComponent();
        }
    }
}
