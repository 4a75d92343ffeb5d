using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Tools;

namespace MelneTra
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Alt+F4 hides the window as the client's own close does, so the tray can show it again;
        /// Application.Shutdown ignores the cancel and still closes it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// The window has no system frame: pressing the title bar hands the drag to Windows as if
        /// the caption had been pressed.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ControlsEvent.ReleaseCapture();
            ControlsEvent.SendMessage(new WindowInteropHelper(this).Handle, ControlsEvent.WM_NCLBUTTONDOWN, ControlsEvent.HT_CAPTION, 0);
        }
    }
}
