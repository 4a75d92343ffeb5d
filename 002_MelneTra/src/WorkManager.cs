using System.Threading;

namespace MelneTra
{
    /// <summary>
    /// Holds the cancellable loads of the pages: loginVM for the login, oHomeVM for the online home.
    /// </summary>
    public class WorkManager
    {
        public LoadWork loginVM { get; set; } = new LoadWork();
        public LoadWork oHomeVM { get; set; } = new LoadWork();
    }

    public class LoadWork
    {
        private CancellationTokenSource _LoadCts = null;
        public CancellationTokenSource LoadCts
        {
            get { return _LoadCts; }
            set { _LoadCts = value; }
        }

        public bool IsLoadCtsRunning()
        {
            return LoadCts != null && !LoadCts.IsCancellationRequested;
        }

        public void StopLoadCts()
        {
            // Taken out first, so a second caller on another thread finds nothing left to stop.
            CancellationTokenSource cts = Interlocked.Exchange(ref _LoadCts, null);
            if (cts == null) return;
            cts.Cancel();
            cts.Dispose();
        }

        public void AllCancel()
        {
            StopLoadCts();
        }
    }
}
