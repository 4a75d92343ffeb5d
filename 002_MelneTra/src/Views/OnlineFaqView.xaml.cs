using System.Windows.Controls;
using System.Windows.Input;
using MelneTra.Model;
using MelneTra.ViewModel;

namespace MelneTra.Views
{
    public partial class OnlineFaqView : UserControl
    {
        public OnlineFaqView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every click hands the entry to SelectedFAQData, which toggles it, so the open entry can
        /// be closed too; a bound SelectedItem is not assigned again for the same entry.
        /// </summary>
        private void FAQItem_Click(object sender, MouseButtonEventArgs e)
        {
            ((OnlineFaqViewModel)DataContext).SelectedFAQData = (FAQData)((ListBoxItem)sender).DataContext;
        }
    }
}
