/*
 * Code-behind for the login view; it only loads the markup.
 */
using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class LoginView : UserControl
    {
        public LoginView()
        {
            InitializeComponent();
        }
    }
}
