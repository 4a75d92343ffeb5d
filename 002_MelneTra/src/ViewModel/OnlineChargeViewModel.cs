/*
 * Shows the payment plans and the deposit and chat details, and registers a bank deposit for one
 * chosen plan. Initialize loads the plans, then the chat info, in one worker run and copies the
 * chat links into APIHelper's static fields. SelectCharge keeps at most one plan checked.
 * PaymentRegi sends the checked plan with pay type "BANK" and the trimmed depositor name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Plans: the plans, the deposit details and the chat links; a bank deposit for the chosen plan
    /// is asked to be confirmed, which stays the service's to do.
    /// </summary>
    public class OnlineChargeViewModel : WorkerViewModel, IPageViewModel
    {
        // The pay_type of a bank deposit.
        public const string DepositPayType = "BANK";

        public string Name
        {
            get { return "OnlineChargeViewModel"; }
        }

        public OnlineChargeViewModel(MainWindowModel mainWindowModel) : base(mainWindowModel)
        {
        }

        ObservableCollection<ChargeData> _ChargeDatas = new ObservableCollection<ChargeData>();
        ChargeInfoData _ChargeInfo = new ChargeInfoData();
        string _DepositorName = "";
        public ObservableCollection<ChargeData> ChargeDatas { get { return _ChargeDatas; } set { _ChargeDatas = value; OnPropertyChanged("ChargeDatas"); } }
        public ChargeInfoData ChargeInfo { get { return _ChargeInfo; } set { _ChargeInfo = value; OnPropertyChanged("ChargeInfo"); } }
        public string DepositorName { get { return _DepositorName; } set { _DepositorName = value; OnPropertyChanged("DepositorName"); } }

        ICommand _SelectChargeCommand, _PaymentRegiCommand, _GotoChatCommand;
        public ICommand SelectChargeCommand { get { return _SelectChargeCommand ?? (_SelectChargeCommand = new RelayCommand(p => SelectCharge(p as ChargeData))); } }
        public ICommand PaymentRegiCommand { get { return _PaymentRegiCommand ?? (_PaymentRegiCommand = new RelayCommand(p => PaymentRegi())); } }
        /// <summary>
        /// The command parameter, taken as a string, goes to the online main view model's GotoChat.
        /// </summary>
        public ICommand GotoChatCommand { get { return _GotoChatCommand ?? (_GotoChatCommand = new RelayCommand(p => _mainWindowModel.onlineMainViewModel.GotoChat(p as string))); } }

        public void Initialize()
        {
            RunWorker(() =>
            {
                RepData rd = APIHelper.GetMobilePayment();
                // A logged-out reply ends the whole run, so the chat info is then not fetched.
                if (IsLoggedOut(rd)) return;
                List<ChargeData> chargeDatas = rd.Data as List<ChargeData>;
                foreach (ChargeData chargeData in chargeDatas)
                {
                    // Each plan prepares its display name and price before it is shown.
                    chargeData.SetDisplayName();
                    chargeData.SetDisplayPrice();
                }
                ShowAll(ChargeDatas, chargeDatas);

                RepData rdInfo = APIHelper.GetMobileChatinfo();
                if (IsLoggedOut(rdInfo)) return;
                ChargeInfoData chargeInfo = rdInfo.Data as ChargeInfoData;
                chargeInfo.SetLinks();
                // ChargeInfo is replaced only after the links are set and copied to APIHelper.
                APIHelper.RealTalkLink = chargeInfo.realtime_talk;
                APIHelper.KaKaoLink = chargeInfo.kakao;
                APIHelper.WechatLink = chargeInfo.wechat;
                ChargeInfo = chargeInfo;
            });
        }

        public void DisPose()
        {
            DisPoseWorker();
            // The depositor name is cleared, but ChargeInfo keeps the last loaded details.
            DepositorName = "";
            OnUIThread(() => ChargeDatas.Clear());
        }

        /// <summary>
        /// One plan is chosen at a time.
        /// </summary>
        public void SelectCharge(ChargeData chosen)
        {
            // With plans A, B and C, choosing B checks only B; a null choice unchecks all.
            foreach (ChargeData chargeData in ChargeDatas)
                chargeData.Checked = chargeData == chosen;
        }

        public void PaymentRegi()
        {
            ChargeData chosen = ChargeDatas.FirstOrDefault(x => x.Checked);
            // Checks run in order: no checked plan gives "PSAP", then a blank or space-only
            // depositor name gives "PETNOTD".
            if (Refuse(chosen == null ? "PSAP" : string.IsNullOrEmpty(DepositorName.Trim()) ? "PETNOTD" : null)) return;
            RunWorker(() =>
            {
                RepData rd = APIHelper.SetMobilePaymentRegi(chosen, DepositPayType, DepositorName.Trim());
                if (IsLoggedOut(rd)) return;
                // A "W" reply goes through Refuse with the "PaymentCompeleted" key; any other
                // reply is shown as sent.
                if (rd.Data.ToString() == "W")
                    Refuse("PaymentCompeleted");
                else
                    ShowReply(rd);
            });
        }
    }
}
