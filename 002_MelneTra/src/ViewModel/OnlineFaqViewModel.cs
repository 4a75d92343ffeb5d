/*
 * Backs a FAQ help page: a background thread fetches FAQ entries from the service and stores them
 * twice, in a full list and in a bound observable list. Category commands set VisibleSubIDX, whose
 * setter maps the index to a category code and rebuilds the bound list from the full list.
 * SearchWord reapplies that category pass and then narrows the result by text. Every change to the
 * bound collection goes through the main window's dispatcher, because callers may be on the worker
 * or on the UI thread. DisPose stops the worker and resets all state, and Close uses VisibleIDX to
 * choose between leaving the page and stepping back to index 0.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Documents;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using System.Windows.Media.Animation;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Management;
using System.Windows.Threading;
using System.Net.Mail;
using System.Web;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using HtmlAgilityPack;
using System.Windows.Interop;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// View model for the FAQ help page. OriginFAQDataList holds every entry loaded from the
    /// service, and FAQDataList is the bound view that the category filter and the search rebuild
    /// from it.
    /// </summary>
    public class OnlineFaqViewModel : ObservableObject, IPageViewModel
    {
        public string Name
        {
            get { return "OnlineFaqViewModel"; }
        }

        /// <summary>
        /// Parent model used for logout, for returning to the parent page and for opening the chat.
        /// </summary>
        private MainWindowModel _mainWindowModel { get; }

        bool _IsLoadVisible = false;
        /// <summary>
        /// Set from the load worker: true when a load starts, false when it ends or just before a
        /// logout.
        /// </summary>
        public bool IsLoadVisible
        {
            get { return _IsLoadVisible; }
            set
            {
                _IsLoadVisible = value;
                OnPropertyChanged("IsLoadVisible");
            }
        }
        /// <summary>
        /// The single load thread; IsAliveLoadWorker checks it and DisPoseWorker aborts it.
        /// </summary>
        public Thread LoadWorker;

        int _VisibleIDX = 0;
        /// <summary>
        /// Read by Close: 0 means leave the page, 1 means step back to 0. In this class only Close
        /// and DisPose write it.
        /// </summary>
        public int VisibleIDX
        {
            get { return _VisibleIDX; }
            set
            {
                _VisibleIDX = value;
                OnPropertyChanged("VisibleIDX");
            }
        }

        int _VisibleSubIDX = 0;
        /// <summary>
        /// Maps the index to a category code and rebuilds FAQDataList from OriginFAQDataList. Index
        /// 0, or any value outside 1 to 6, leaves the code empty, so every entry is shown. For
        /// example, setting 3 keeps only entries whose cate equals "IOS".
        /// </summary>
        public int VisibleSubIDX
        {
            get { return _VisibleSubIDX; }
            set
            {
                _VisibleSubIDX = value;
                string cate = "";
                if (_VisibleSubIDX == 0) { cate = ""; }
                if (_VisibleSubIDX == 1) { cate = "PAY"; }
                if (_VisibleSubIDX == 2) { cate = "AOS"; }
                if (_VisibleSubIDX == 3) { cate = "IOS"; }
                if (_VisibleSubIDX == 4) { cate = "PC"; }
                if (_VisibleSubIDX == 5) { cate = "MAC"; }
                if (_VisibleSubIDX == 6) { cate = "ETC"; }

                // Dispatcher.Invoke is synchronous, so the clear and every add finish before the
                // count check below reads the list.
                Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    FAQDataList.Clear();
                }));
                foreach (FAQData faqData in OriginFAQDataList)
                {
                    if (cate == "")
                    {
                        Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            FAQDataList.Add(faqData);
                        }));
                    }
                    else
                    {
                        if (faqData.cate == cate)
                        {
                            Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                            {
                                FAQDataList.Add(faqData);
                            }));
                        }
                    }
                }
                // Shows the empty panel when the chosen category has no entries or nothing has
                // been loaded yet.
                if (FAQDataList.Count < 1) IsVisibleNonePanel = true;
                else IsVisibleNonePanel = false;

                // Raised after the rebuild, so bindings that react to it already see the filtered
                // list.
                OnPropertyChanged("VisibleSubIDX");
            }
        }

        bool _IsVisibleNonePanel = false;
        public bool IsVisibleNonePanel
        {
            get { return _IsVisibleNonePanel; }
            set
            {
                _IsVisibleNonePanel = value;
                OnPropertyChanged("IsVisibleNonePanel");
            }
        }

        string _SearchWord = "";
        /// <summary>
        /// A null or empty word restores the whole current category; any other word narrows it by
        /// substring match.
        /// </summary>
        public string SearchWord
        {
            get { return _SearchWord; }
            set
            {
                _SearchWord = value;
                if (!string.IsNullOrEmpty(_SearchWord))
                {
                    string txtOrig = _SearchWord;
                    string upper = txtOrig.ToUpper();
                    string lower = txtOrig.ToLower();

                    // The category filter runs again first, so the search covers every entry of
                    // the current topic, not the previous search's results. Both title and
                    // answer are checked in lower, upper and original case.
                    VisibleSubIDX = VisibleSubIDX;
                    // The query is deferred and runs in the loop below, against FAQDataList as the
                    // category pass just refilled it. For example, "pay" matches the title
                    // "PAYMENT" through the upper-case comparison of "PAY".
                    var results = FAQDataList
                    .Select(faqData => new { faqData, title = faqData.DisplayTitle }).Select(a => new { withTitle = a, content = a.faqData.DisplayContent })
                    .Where(a => a.withTitle.title.ToLower().Contains(lower) || a.withTitle.title.ToUpper().Contains(upper) || a.withTitle.title.Contains(txtOrig)
                    || a.content.ToLower().Contains(lower) || a.content.ToUpper().Contains(upper) || a.content.Contains(txtOrig))
                    .Select(a => a.withTitle.faqData);

                    // Matches are copied out first because the query reads FAQDataList itself;
                    // clearing the list before enumerating would empty the query's source.
                    List<FAQData> TempFaqDatas = new List<FAQData>();
                    foreach (var r in results)
                    {
                        TempFaqDatas.Add(r);
                    }
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        FAQDataList.Clear();
                        foreach (var r in TempFaqDatas)
                        {
                            FAQDataList.Add(r);
                        }
                        if (FAQDataList.Count < 1) IsVisibleNonePanel = true;
                        else IsVisibleNonePanel = false;
                    }));
                }
                else
                {
                    // Reapplying the category filter undoes any earlier narrowing by a search.
                    VisibleSubIDX = VisibleSubIDX;
                }

                OnPropertyChanged("SearchWord");
            }
        }

        FAQData _SelectedFAQData = null; 
        /// <summary>
        /// Toggles Selected on the given entry, so choosing an open entry again closes it. When the
        /// entry becomes selected, every other entry in FAQDataList is deselected, so at most one
        /// shown entry is open. Null skips the toggle and only raises the change.
        /// </summary>
        public FAQData SelectedFAQData
        {
            get { return _SelectedFAQData; }
            set
            {
                _SelectedFAQData = value;
                if (_SelectedFAQData != null)
                {
                    _SelectedFAQData.Selected = !_SelectedFAQData.Selected;
                    if (_SelectedFAQData.Selected)
                    {
                        foreach (FAQData faqData in FAQDataList)
                        {
                            if (faqData != _SelectedFAQData)
                            {
                                faqData.Selected = false;
                            }
                        }
                    }
                }
                OnPropertyChanged("SelectedFAQData");
            }
        }


        /// <summary>
        /// Unfiltered entries from the last load, used as the source for every category and search
        /// rebuild.
        /// </summary>
        List<FAQData> _OriginFAQDataList = new List<FAQData>();
        public List<FAQData> OriginFAQDataList
        {
            get { return _OriginFAQDataList; }
            set { _OriginFAQDataList = value; OnPropertyChanged("OriginFAQDataList"); }
        }

        /// <summary>
        /// The list the view binds to; only the filter, the search, the load and DisPose change its
        /// contents.
        /// </summary>
        ObservableCollection<FAQData> _FAQDataList = new ObservableCollection<FAQData>();
        public ObservableCollection<FAQData> FAQDataList
        {
            get { return _FAQDataList; }
            set { _FAQDataList = value; OnPropertyChanged("FAQDataList"); }
        }



        public OnlineFaqViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;

        }

        /// <summary>
        /// Refuses to start while a load is still running and shows a resource message instead.
        /// Otherwise it starts a background thread that fetches the list and fills both
        /// collections. Because IsBackground is set, a running load does not keep the process alive
        /// on exit.
        /// </summary>
        public void Initialize()
        {
            if (IsAliveLoadWorker())
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PYAIAM", Module_Main.cultureInfo), null, null);
                return;
            }
            LoadWorker = new Thread(() =>
            {
                IsLoadVisible = true;
                Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    // Both lists are emptied before the fetch, so a reload does not duplicate
                    // entries.
                    OriginFAQDataList.Clear();
                    FAQDataList.Clear();
                }));
                RepData result = APIHelper.GetMobileFAQList();
                // A logout result ends the load without touching either list again.
                if (result.IsLogout)
                {
                    // Hidden first: the logout disposes this page, which stops this worker.
                    IsLoadVisible = false;
                    _mainWindowModel.LogoutProgress(false);
                    return;
                }
                else
                {
                    List<FAQData> faqList = result.Data as List<FAQData>;
                    foreach (FAQData faqData in faqList)
                    {
                        // Each entry is initialized on the worker before it is added. Entries are
                        // added one dispatcher call at a time, so the list fills in while the loop
                        // runs.
                        faqData.Initialize();
                        Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            OriginFAQDataList.Add(faqData);
                            // Every entry goes into both lists, which matches the all-categories
                            // state that DisPose leaves VisibleSubIDX in.
                            FAQDataList.Add(faqData);
                        }));
                    }
                }
                IsLoadVisible = false;
            });
            LoadWorker.IsBackground = true;
            LoadWorker.Start();
        }

        /// <summary>
        /// Stops the worker first, so it cannot add entries after the lists are cleared. The resets
        /// of VisibleSubIDX and SearchWord then each rerun the category filter over the emptied
        /// origin list.
        /// </summary>
        public void DisPose()
        {
            DisPoseWorker();
            Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
            {
                OriginFAQDataList.Clear();
                FAQDataList.Clear();
                // Null takes the setter's no-toggle path, so no entry's Selected flag changes
                // here.
                SelectedFAQData = null;
            }));
            VisibleIDX = 0;
            VisibleSubIDX = 0;
            IsVisibleNonePanel = false;
            SearchWord = "";
        }

        public void DisPoseWorker()
        {
            // Only a running worker is aborted; a thread that was never started or has already
            // finished is left alone.
            if (IsAliveLoadWorker()) LoadWorker.Abort();
        }

        public bool IsAliveLoadWorker()
        {
            // False when no load has ever started or the last load has finished.
            if (LoadWorker != null && LoadWorker.IsAlive) return true;
            else return false;
        }

        ICommand _BackViewCommand;
        public ICommand BackViewCommand
        {
            get
            {
                // Each command is created on first read and cached, so the view always binds to
                // the same instance.
                if (_BackViewCommand == null)
                {
                    _BackViewCommand = new RelayCommand(
                        param => this.Close()
                        );
                }
                return _BackViewCommand;
            }
        }

        ICommand _VisibleAllCommand;
        public ICommand VisibleAllCommand
        {
            get
            {
                if (_VisibleAllCommand == null)
                {
                    // Each category command sets a fixed VisibleSubIDX, from 0 here up to 6 for
                    // the last command; the setter then runs the filter.
                    _VisibleAllCommand = new RelayCommand(
                        param => this.VisibleSubIDX = 0
                        );
                }
                return _VisibleAllCommand;
            }
        }

        ICommand _VisiblePaymentCommand;
        public ICommand VisiblePaymentCommand
        {
            get
            {
                if (_VisiblePaymentCommand == null)
                {
                    _VisiblePaymentCommand = new RelayCommand(
                        param => this.VisibleSubIDX = 1
                        );
                }
                return _VisiblePaymentCommand;
            }
        }

        ICommand _VisibleAosCommand;
        public ICommand VisibleAosCommand
        {
            get
            {
                if (_VisibleAosCommand == null)
                {
                    _VisibleAosCommand = new RelayCommand(
                        param => this.VisibleSubIDX = 2
                        );
                }
                return _VisibleAosCommand;
            }
        }

        ICommand _VisibleIosCommand;
        public ICommand VisibleIosCommand
        {
            get
            {
                if (_VisibleIosCommand == null)
                {
                    _VisibleIosCommand = new RelayCommand(
                        param => this.VisibleSubIDX = 3
                        );
                }
                return _VisibleIosCommand;
            }
        }

        ICommand _VisiblePcCommand;
        public ICommand VisiblePcCommand
        {
            get
            {
                if (_VisiblePcCommand == null)
                {
                    _VisiblePcCommand = new RelayCommand(
                        param => this.VisibleSubIDX = 4
                        );
                }
                return _VisiblePcCommand;
            }
        }

        ICommand _VisibleMacCommand;
        public ICommand VisibleMacCommand
        {
            get
            {
                if (_VisibleMacCommand == null)
                {
                    _VisibleMacCommand = new RelayCommand(
                        param => this.VisibleSubIDX = 5
                        );
                }
                return _VisibleMacCommand;
            }
        }

        ICommand _VisibleEtcCommand;
        public ICommand VisibleEtcCommand
        {
            get
            {
                if (_VisibleEtcCommand == null)
                {
                    _VisibleEtcCommand = new RelayCommand(
                        param => this.VisibleSubIDX = 6
                        );
                }
                return _VisibleEtcCommand;
            }
        }

        ICommand _GotoConsultCommand;
        public ICommand GotoConsultCommand
        {
            get
            {
                if (_GotoConsultCommand == null)
                {
                    // Hands off to the parent page's chat with the "RealTime" argument; this
                    // page's state is left as it is.
                    _GotoConsultCommand = new RelayCommand(
                        param => this._mainWindowModel.onlineMainViewModel.GotoChat("RealTime")
                        );
                }
                return _GotoConsultCommand;
            }
        }

        /// <summary>
        /// At index 0 the page disposes itself and sets the parent's VisibleIDX to 0. DisPose
        /// already sets VisibleIDX to 0, so the second check is false in that case. At index 1 it
        /// only steps back to 0. Any other value does nothing.
        /// </summary>
        public void Close()
        {
            if (this.VisibleIDX == 0)
            {
                this.DisPose();
                this._mainWindowModel.onlineMainViewModel.VisibleIDX = 0;
            }
            if (this.VisibleIDX == 1)
            {
                this.VisibleIDX = 0;
            }
        }

        public void GotoConsult()
        {
            try
            {
            }
            catch
            {

            }
        }
    }
}
