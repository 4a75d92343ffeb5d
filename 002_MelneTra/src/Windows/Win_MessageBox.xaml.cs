/*
 * A plain dialog window whose only handler, the OK button's, closes it.
 */
using System.Windows;

namespace MelneTra.Windows
{
    public partial class Win_MessageBox : Window
    {
        public Win_MessageBox()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
