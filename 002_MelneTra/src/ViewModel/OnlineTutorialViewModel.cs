/*
 * Drives a four-step tutorial page: each step shows one of four panels by setting one IsVisible
 * flag to true and the other three to false, and NextSeq moves on by checking which flag is set.
 * Initialize resets to the first panel, the connect button, on a background worker, unless a
 * worker is still alive; in that case it shows a message and sends the main window back to view 0.
 * The last step, reached by NextSeq from the chat panel or directly by SkipCommand, opens main
 * view 4 and removes the flag file.
 */
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Web;
using Hardcodet.Wpf.TaskbarNotification;
using System.Windows.Threading;

namespace MelneTra.ViewModel
{
    public class OnlineTutorialViewModel : ObservableObject, IPageViewModel
    {
        /// <summary>
        /// Switches the main window's view: to 0 on Close or when Initialize finds a busy worker,
        /// and to 4 when the tutorial ends.
        /// </summary>
        private MainWindowModel _mainWindowModel = null;
        #region Thread
        /// <summary>
        /// Only Initialize starts this thread; DisPoseWorker aborts it if it is still alive.
        /// </summary>
        public Thread LoadWorker;
        #endregion

        #region Command
        private ICommand _Seq1Command;
        private ICommand _Seq2Command;
        private ICommand _Seq3Command;
        private ICommand _Seq4Command;
        private ICommand _NextSeqCommand;
        private ICommand _SkipCommand;
        #endregion
        #region IPageViewModel

        public string Name
        {
            get
            {
                return "OnlineTutorialViewModel";
            }
        }

        #endregion
        #region BindingProperty
        private bool _IsLoadVisible = false;
        private int _VisibleIDX = 0;
        /// <summary>
        /// Starts true so the first panel shows even before Initialize runs; NextSeq acts on the
        /// first true flag of the four and does nothing if none is true.
        /// </summary>
        private bool _IsVisibleConnectButton = true;
        private bool _IsVisibleServerList = false;
        private bool _IsVisibleSelectServerType = false;
        private bool _IsVisibleChat = false;
        #endregion
        #region Constructor
        public OnlineTutorialViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// The worker sets the connect-button flag true and the other three false, which returns
        /// the tutorial to its first step.
        /// </summary>
        public void Initialize()
        {
            if (IsAliveLoadWorker())
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PYAIAM", Module_Main.cultureInfo));
                // While a worker is busy, the page is left at once by setting the main window view
                // to 0.
                _mainWindowModel.VisibleIDX = 0;
            }
            else
            {
                LoadWorker = new Thread(() => {
                    IsLoadVisible = true;
                    IsVisibleConnectButton = true;
                    IsVisibleSelectServerType =
                    IsVisibleServerList =
                    IsVisibleChat = false;
                    IsLoadVisible = false;
                })
                { IsBackground = true };
                LoadWorker.Start();
            }
        }
        /// <summary>
        /// Unlike DisPoseWorker, this only resets VisibleIDX and leaves any running worker alone.
        /// </summary>
        public void DisPose()
        {
            VisibleIDX = 0;
        }
        public void DisPoseWorker()
        {
            if (IsAliveLoadWorker())
                LoadWorker.Abort();
        }

        public bool IsAliveLoadWorker()
        {
            if (LoadWorker != null && LoadWorker.IsAlive)
                return true;
            else
                return false;
        }
        #endregion
        #region BindingProperty

        public bool IsLoadVisible
        {
            get { return _IsLoadVisible; }
            set
            {
                _IsLoadVisible = value;
                OnPropertyChanged("IsLoadVisible");
            }
        }
        public int VisibleIDX
        {
            get { return _VisibleIDX; }
            set
            {
                _VisibleIDX = value;
                OnPropertyChanged("VisibleIDX");
            }
        }
        public bool IsVisibleConnectButton
        {
            get { return _IsVisibleConnectButton; }
            set
            {
                _IsVisibleConnectButton = value;
                OnPropertyChanged("IsVisibleConnectButton");
            }
        }
        public bool IsVisibleServerList
        {
            get { return _IsVisibleServerList; }
            set
            {
                _IsVisibleServerList = value;
                OnPropertyChanged("IsVisibleServerList");
            }
        }
        public bool IsVisibleSelectServerType
        {
            get { return _IsVisibleSelectServerType; }
            set
            {
                _IsVisibleSelectServerType = value;
                OnPropertyChanged("IsVisibleSelectServerType");
            }
        }
        public bool IsVisibleChat
        {
            get { return _IsVisibleChat; }
            set
            {
                _IsVisibleChat = value;
                OnPropertyChanged("IsVisibleChat");
            }
        }
        #endregion
        #region Command
        public ICommand Seq1Command
        {
            get
            {
                if (_Seq1Command == null)
                {
                    _Seq1Command = new RelayCommand(p => Seq1Cmd());
                }
                return _Seq1Command;
            }
        }
        public ICommand Seq2Command
        {
            get
            {
                if (_Seq2Command == null)
                {
                    _Seq2Command = new RelayCommand(p => Seq2Cmd());
                }
                return _Seq2Command;
            }
        }
        public ICommand Seq3Command
        {
            get
            {
                if (_Seq3Command == null)
                {
                    _Seq3Command = new RelayCommand(p => Seq3Cmd());
                }
                return _Seq3Command;
            }
        }
        public ICommand Seq4Command
        {
            get
            {
                if (_Seq4Command == null)
                {
                    _Seq4Command = new RelayCommand(p => Seq4Cmd());
                }
                return _Seq4Command;
            }
        }
        public ICommand NextSeqCommand
        {
            get
            {
                if (_NextSeqCommand == null)
                {
                    _NextSeqCommand = new RelayCommand(p => NextSeq());
                }
                return _NextSeqCommand;
            }
        }
        /// <summary>
        /// Skip shares Seq4Cmd with the last step, so skipping ends the tutorial the same way as
        /// finishing it.
        /// </summary>
        public ICommand SkipCommand
        {
            get
            {
                if (_SkipCommand == null)
                {
                    _SkipCommand = new RelayCommand(p => Seq4Cmd());
                }
                return _SkipCommand;
            }
        }
        #endregion
        #region CommandMethod
        /// <summary>
        /// Resets this page and returns the main window to view 0; the panel flags keep their
        /// values until the next Initialize.
        /// </summary>
        public void Close()
        {
            DisPose();
            _mainWindowModel.VisibleIDX = 0;
        }
        /// <summary>
        /// Each SeqN method turns on exactly one panel and clears the other three, keeping the
        /// single true flag that NextSeq checks; this one shows the server-type selection.
        /// </summary>
        public void Seq1Cmd()
        {
            IsVisibleSelectServerType = true;
            IsVisibleConnectButton =
            IsVisibleServerList =
            IsVisibleChat = false;
        }
        public void Seq2Cmd()
        {
            IsVisibleServerList = true;
            IsVisibleConnectButton =
            IsVisibleSelectServerType =
            IsVisibleChat = false;
        }
        public void Seq3Cmd()
        {
            IsVisibleChat = true;
            IsVisibleConnectButton =
            IsVisibleSelectServerType =
            IsVisibleServerList = false;
        }
        /// <summary>
        /// Opens main view 4 and deletes the flag file; without that file the next login goes to
        /// page 4 instead of the tutorial, and a missing file is simply skipped.
        /// </summary>
        public void Seq4Cmd()
        {
            _mainWindowModel.VisibleIDX = 4;
            // The path is built by plain concatenation of StartupPath, TempPath and the file name,
            // and the same string is used for both the check and the delete.
            if (File.Exists(Module_Main.StartupPath + Module_Main.TempPath + "\\FlagFILE.txt"))
            {
                File.Delete(Module_Main.StartupPath + Module_Main.TempPath + "\\FlagFILE.txt");
            }
        }
        /// <summary>
        /// The order is connect button, server type, server list, chat, then end; for example, with
        /// IsVisibleServerList true it calls Seq3Cmd, which shows the chat panel.
        /// </summary>
        public void NextSeq()
        {
            if (IsVisibleConnectButton)
            {
                Seq1Cmd();
            }
            else if (IsVisibleSelectServerType)
            {
                Seq2Cmd();
            }
            else if (IsVisibleServerList)
            {
                Seq3Cmd();
            }
            else if (IsVisibleChat)
            {
                Seq4Cmd();
            }
        }
        #endregion
    }
}
