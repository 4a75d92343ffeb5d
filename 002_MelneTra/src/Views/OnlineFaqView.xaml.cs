using System.Windows.Controls;

namespace MelneTra.Views
{
    public partial class OnlineFaqView : UserControl
    {
        public OnlineFaqView()
        {
            InitializeComponent();
        }
    }
}
