/*
 * Loads the account page in two service calls on the page's worker. The first call fetches the
 * member info, and its first last-payment entry also updates the session account's expiry and,
 * with it, RemainingDT. The second call fetches the payment list, which ShowAll puts on the UI
 * thread. A logged-out reply at either call ends the load once IsLoggedOut has started the logout.
 * DisPose stops the worker and empties every bound value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// My info: the account, its last payment with the days left, and the payment history.
    /// </summary>
    public class OnlineMyinfoViewModel : WorkerViewModel, IPageViewModel
    {
        public string Name
        {
            get { return "OnlineMyinfoViewModel"; }
        }

        public OnlineMyinfoViewModel(MainWindowModel mainWindowModel) : base(mainWindowModel)
        {
        }

        MyinfoData _MyinfoData = new MyinfoData();
        string _RemainingDT = "";
        ObservableCollection<PaymentInfoData> _PaymentInfoDatas = new ObservableCollection<PaymentInfoData>();
        public MyinfoData MyinfoData { get { return _MyinfoData; } set { _MyinfoData = value; OnPropertyChanged("MyinfoData"); } }
        public string RemainingDT { get { return _RemainingDT; } set { _RemainingDT = value; OnPropertyChanged("RemainingDT"); } }
        public ObservableCollection<PaymentInfoData> PaymentInfoDatas { get { return _PaymentInfoDatas; } set { _PaymentInfoDatas = value; OnPropertyChanged("PaymentInfoDatas"); } }

        public void Initialize()
        {
            RunWorker(() =>
            {
                RepData rd = APIHelper.GetMobileMyinfo();
                if (IsLoggedOut(rd)) return;
                MyinfoData myinfoData = rd.Data as MyinfoData;
                // When the reply data is not MyinfoData, the view keeps its old values and the
                // payment list still loads.
                if (myinfoData != null)
                {
                    myinfoData.Initialize();
                    // The last payment's end works out the days left of the session's account.
                    if (myinfoData.last_payment_info.Count > 0)
                        Module_Main.MyInfo.m_expire_datetime = myinfoData.last_payment_info[0].expire_datetime;
                    // This is assigned after Initialize and the expiry update, so the bound object
                    // is already prepared when the view sees it.
                    MyinfoData = myinfoData;
                    // This is read from the session account, not from myinfoData. With no last
                    // payment, it keeps whatever expiry was stored before.
                    RemainingDT = Module_Main.MyInfo.RemainingDT;
                }

                RepData rdPayment = APIHelper.GetMyPaymentlist();
                if (IsLoggedOut(rdPayment)) return;
                List<PaymentInfoData> paymentInfoDatas = rdPayment.Data as List<PaymentInfoData>;
                foreach (PaymentInfoData paymentInfoData in paymentInfoDatas)
                    paymentInfoData.SetDisplayParams();
                ShowAll(PaymentInfoDatas, paymentInfoDatas);
            });
        }

        public void DisPose()
        {
            DisPoseWorker();
            MyinfoData = new MyinfoData();
            RemainingDT = "";
            // The bound list is emptied on the UI thread, as ShowAll fills it, and only after the
            // worker has been told to stop.
            OnUIThread(() => PaymentInfoDatas.Clear());
        }
    }
}
