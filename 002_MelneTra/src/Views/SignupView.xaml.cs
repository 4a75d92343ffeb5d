using System.Windows;
using System.Windows.Controls;
using MelneTra.Model;
using MelneTra.Utils;

namespace MelneTra.Views
{
    /// <summary>
    /// SignupView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignupView : UserControl
    {
        public SignupView()
        {
            // Creates the named checkboxes and password boxes declared in XAML.
            InitializeComponent();
        }
    }
}
