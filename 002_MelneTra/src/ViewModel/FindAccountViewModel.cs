/*
 * Sets a new account password from a code mailed to the account's e-mail. SendFindCode needs only
 * the e-mail. ChangePassword checks the e-mail, the code and the new password pair in that order.
 * On a "Y" reply it reports success and returns to the login with the e-mail.
 */
using System.Windows.Input;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Page 2: a new password for the account, set with a code sent to its e-mail. It shares the
    /// signup page's worker, checks and fields.
    /// </summary>
    public class FindAccountViewModel : SignupViewModel
    {
        public override string Name
        {
            get { return "FindAccountViewModel"; }
        }

        public FindAccountViewModel(MainWindowModel mainWindowModel) : base(mainWindowModel)
        {
        }

        ICommand _SendFindCodeCommand, _ChangePasswordCommand;
        public ICommand SendFindCodeCommand { get { return _SendFindCodeCommand ?? (_SendFindCodeCommand = new RelayCommand(p => SendFindCode())); } }
        public ICommand ChangePasswordCommand { get { return _ChangePasswordCommand ?? (_ChangePasswordCommand = new RelayCommand(p => ChangePassword())); } }

        public override void Initialize()
        {
            // Opening the page only runs DisPose; it loads nothing from the service.
            DisPose();
        }

        public void SendFindCode()
        {
            if (Refuse(string.IsNullOrEmpty(UserEmail) ? "PEYEA" : null)) return;
            RunWorker(() => ShowReply(APIHelper.FindMobileMemberPWEmail(UserEmail)));
        }

        public void ChangePassword()
        {
            // The first failing check wins: an empty e-mail gives "PEYEA" even when the code is
            // empty too, and with both filled CheckNewPassword decides.
            string refusal = string.IsNullOrEmpty(UserEmail) ? "PEYEA"
                : string.IsNullOrEmpty(ConfirmCode) ? "PETAC"
                : CheckNewPassword(UserPW, UserConfirmPW);
            if (Refuse(refusal)) return;
            RunWorker(() =>
            {
                RepData rd = APIHelper.SetMobileFindPassUpdate(UserEmail, UserPW, ConfirmCode);
                // Anything but "Y" shows the service's reply and the page stays.
                if (rd.Data.ToString() == "Y")
                {
                    Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("ChangePassword", Module_Main.cultureInfo) + Module_Main.resourceManager.GetString("Completed", Module_Main.cultureInfo));
                    ReturnToLogin(UserEmail);
                }
                else
                {
                    ShowReply(rd);
                }
            });
        }
    }
}
