using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// What the pages that call the service share: one LoadWorker thread at a time, the busy mark
    /// while it runs, and the messages.
    /// </summary>
    public abstract class WorkerViewModel : ObservableObject
    {
        protected MainWindowModel _mainWindowModel;
        public Thread LoadWorker;

        protected WorkerViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        bool _IsLoadVisible = false;
        public bool IsLoadVisible { get { return _IsLoadVisible; } set { _IsLoadVisible = value; OnPropertyChanged("IsLoadVisible"); } }

        public bool IsAliveLoadWorker()
        {
            return LoadWorker != null && LoadWorker.IsAlive;
        }

        /// <summary>
        /// A logout that the worker itself starts disposes the page on the worker: it is not
        /// stopped then.
        /// </summary>
        public void DisPoseWorker()
        {
            if (IsAliveLoadWorker() && LoadWorker != Thread.CurrentThread)
                LoadWorker.Abort();
            IsLoadVisible = false;
        }

        /// <summary>
        /// Runs a service call on the page's worker with the busy mark on; a second call while one
        /// runs is refused with a message.
        /// </summary>
        protected void RunWorker(Action work)
        {
            if (IsAliveLoadWorker())
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PYAIAM", Module_Main.cultureInfo));
                return;
            }
            LoadWorker = new Thread(() =>
            {
                IsLoadVisible = true;
                try
                {
                    work();
                }
                catch (ThreadAbortException) { }
                catch (Exception e)
                {
                    Module_Main.SaveExceptionMessage(e.ToString());
                }
                IsLoadVisible = false;
            })
            { IsBackground = true };
            LoadWorker.Start();
        }

        /// <summary>
        /// Logs out when the reply says that the session is over, and tells the caller to stop.
        /// </summary>
        protected bool IsLoggedOut(RepData rd)
        {
            if (!rd.IsLogout) return false;
            IsLoadVisible = false;
            _mainWindowModel.LogoutProgress(false);
            return true;
        }

        protected static void OnUIThread(Action action)
        {
            Module_Main._MainWindow.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Replaces what a bound list shows, on the UI thread.
        /// </summary>
        protected static void ShowAll<T>(ObservableCollection<T> shown, IEnumerable<T> items)
        {
            OnUIThread(() =>
            {
                shown.Clear();
                foreach (T item in items)
                    shown.Add(item);
            });
        }

        /// <summary>
        /// Shows the message under the key, and tells the caller to stop when there was one.
        /// </summary>
        public static bool Refuse(string key)
        {
            if (key == null) return false;
            Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString(key, Module_Main.cultureInfo));
            return true;
        }

        public static void ShowReply(RepData rd)
        {
            if (!string.IsNullOrEmpty(rd.Msg))
                Module_Main.ShowMessageBox(null, rd.Msg);
        }
    }
}
