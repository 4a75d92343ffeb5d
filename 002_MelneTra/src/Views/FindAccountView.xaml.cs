/*
 * Code-behind for the account-finding view; it just loads its markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class FindAccountView : UserControl
    {
        public FindAccountView()
        {
            InitializeComponent();
        }
    }
}
