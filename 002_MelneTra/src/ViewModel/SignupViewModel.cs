/*
 * Registers a new account in three steps, and each step checks the form before calling the service
 * on the page's worker. SendCode sends a code to UserEmail, CheckCode checks that code, and Signup
 * submits the whole form. Each check yields the resource key of the first rule broken, or null,
 * and Refuse shows that message and stops. Initialize empties the form and loads the three terms
 * links. Close and a completed sign-up both return to the login page, and a completed sign-up also
 * fills in the e-mail there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Page 1: a new account from the e-mail, a code sent to it, the password and the contact
    /// details, once the three terms are agreed to.
    /// </summary>
    public class SignupViewModel : WorkerViewModel, IPageViewModel
    {
        public virtual string Name
        {
            get { return "SignupViewModel"; }
        }

        public SignupViewModel(MainWindowModel mainWindowModel) : base(mainWindowModel)
        {
        }

        #region Binding
        /// <summary>
        /// Clear sets every text field back to "", so the IsNullOrEmpty checks treat an untouched
        /// field as missing.
        /// </summary>
        string _UserEmail = "", _ConfirmCode = "", _UserPW = "", _UserConfirmPW = "", _NickName = "", _PhoneNum = "", _MessengerCode = "", _MessengerID = "";
        bool _IsAgreeTerms = false, _IsAgreePersonalInformation = false, _IsAgreeFinancialInformation = false;
        /// <summary>
        /// These are filled by Initialize from the service and stay empty until that reply arrives.
        /// </summary>
        string _TermsLink = "", _PersonalInformationLink = "", _FinancialInformationLink = "";

        public string UserEmail { get { return _UserEmail; } set { _UserEmail = value; OnPropertyChanged("UserEmail"); } }
        public string ConfirmCode { get { return _ConfirmCode; } set { _ConfirmCode = value; OnPropertyChanged("ConfirmCode"); } }
        public string UserPW { get { return _UserPW; } set { _UserPW = value; OnPropertyChanged("UserPW"); } }
        public string UserConfirmPW { get { return _UserConfirmPW; } set { _UserConfirmPW = value; OnPropertyChanged("UserConfirmPW"); } }
        public string NickName { get { return _NickName; } set { _NickName = value; OnPropertyChanged("NickName"); } }
        public string PhoneNum { get { return _PhoneNum; } set { _PhoneNum = value; OnPropertyChanged("PhoneNum"); } }
        public string MessengerCode { get { return _MessengerCode; } set { _MessengerCode = value; OnPropertyChanged("MessengerCode"); } }
        public string MessengerID { get { return _MessengerID; } set { _MessengerID = value; OnPropertyChanged("MessengerID"); } }
        public bool IsAgreeTerms { get { return _IsAgreeTerms; } set { _IsAgreeTerms = value; OnPropertyChanged("IsAgreeTerms"); } }
        public bool IsAgreePersonalInformation { get { return _IsAgreePersonalInformation; } set { _IsAgreePersonalInformation = value; OnPropertyChanged("IsAgreePersonalInformation"); } }
        public bool IsAgreeFinancialInformation { get { return _IsAgreeFinancialInformation; } set { _IsAgreeFinancialInformation = value; OnPropertyChanged("IsAgreeFinancialInformation"); } }
        public string TermsLink { get { return _TermsLink; } set { _TermsLink = value; OnPropertyChanged("TermsLink"); } }
        public string PersonalInformationLink { get { return _PersonalInformationLink; } set { _PersonalInformationLink = value; OnPropertyChanged("PersonalInformationLink"); } }
        public string FinancialInformationLink { get { return _FinancialInformationLink; } set { _FinancialInformationLink = value; OnPropertyChanged("FinancialInformationLink"); } }
        #endregion

        #region Command
        ICommand _SendCodeCommand, _CheckCodeCommand, _SignupCommand, _OpenLinkCommand, _BackViewCommand;
        public ICommand SendCodeCommand { get { return _SendCodeCommand ?? (_SendCodeCommand = new RelayCommand(p => SendCode())); } }
        public ICommand CheckCodeCommand { get { return _CheckCodeCommand ?? (_CheckCodeCommand = new RelayCommand(p => CheckCode())); } }
        public ICommand SignupCommand { get { return _SignupCommand ?? (_SignupCommand = new RelayCommand(p => Signup())); } }
        public ICommand OpenLinkCommand { get { return _OpenLinkCommand ?? (_OpenLinkCommand = new RelayCommand(p => OpenLink(p as string))); } }
        public ICommand BackViewCommand { get { return _BackViewCommand ?? (_BackViewCommand = new RelayCommand(p => Close())); } }
        #endregion

        public virtual void Initialize()
        {
            DisPose();
            RunWorker(() =>
            {
                RepData rd = APIHelper.GetMobileDomain();
                // The three keys are read by name. If a key is missing, the exception is logged by
                // RunWorker, and the links not yet set stay empty.
                Dictionary<string, string> links = rd.Data as Dictionary<string, string>;
                TermsLink = links["di_terms"];
                PersonalInformationLink = links["di_personal_information"];
                FinancialInformationLink = links["di_financial_information"];
            });
        }

        public void Close()
        {
            DisPose();
            // Page 0 of the main window is the login page, as ReturnToLogin also shows.
            _mainWindowModel.VisibleIDX = 0;
        }

        public void DisPose()
        {
            DisPoseWorker();
            Clear();
        }

        protected void Clear()
        {
            // The busy mark is also turned off here because ReturnToLogin clears the page from
            // inside the worker, before RunWorker's own reset.
            IsLoadVisible = false;
            UserEmail = ConfirmCode = UserPW = UserConfirmPW = NickName = PhoneNum = MessengerCode = MessengerID = "";
            IsAgreeTerms = IsAgreePersonalInformation = IsAgreeFinancialInformation = false;
        }

        /// <summary>
        /// The key of the first rule that a new password and its confirmation break, as on the
        /// settings page, or null.
        /// </summary>
        public static string CheckNewPassword(string password, string confirm)
        {
            // The rules are checked in order, so only the first broken one is reported. For
            // example, "abc123" with "abc124" gives "PETPETS", and "abc123" in both fields gives
            // "PEAL8DOTCOEAN" because it is shorter than 8.
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(confirm)) return "PleaseEnterAPassword";
            if (password != confirm) return "PETPETS";
            // Only confirm is measured, which is enough because by now it equals password.
            if (confirm.Length < 8 || !Module_Main.CheckEnglishNumber(confirm)) return "PEAL8DOTCOEAN";
            return null;
        }

        public void SendCode()
        {
            if (Refuse(string.IsNullOrEmpty(UserEmail) ? "PEYEA" : null)) return;
            RunWorker(() => ShowReply(APIHelper.MobileMemberEMAILConfirm(UserEmail)));
        }

        public void CheckCode()
        {
            // The e-mail is checked before the code, so when both are empty only "PEYEA" is shown.
            if (Refuse(string.IsNullOrEmpty(UserEmail) ? "PEYEA" : string.IsNullOrEmpty(ConfirmCode) ? "PETAC" : null)) return;
            RunWorker(() => ShowReply(APIHelper.SetMobileOTPMemberCheck(UserEmail, ConfirmCode)));
        }

        public void Signup()
        {
            // The first empty field or failed rule gives the key. The ?? moves on to the nickname,
            // phone and terms checks only when CheckNewPassword returns null. MessengerCode and
            // MessengerID are optional, while all three agreements are required together.
            string refusal = string.IsNullOrEmpty(UserEmail) ? "PEYEA"
                : string.IsNullOrEmpty(ConfirmCode) ? "PETAC"
                : CheckNewPassword(UserPW, UserConfirmPW)
                ?? (string.IsNullOrEmpty(NickName) ? "PEYN"
                : string.IsNullOrEmpty(PhoneNum) ? "PEYCPN"
                : !(IsAgreeTerms && IsAgreePersonalInformation && IsAgreeFinancialInformation) ? "PATTAC"
                : null);
            if (Refuse(refusal)) return;
            RunWorker(() =>
            {
                RepData rd = APIHelper.SetMobileMemberRegi(UserEmail, UserPW, NickName, PhoneNum, MessengerCode, MessengerID, ConfirmCode);
                // Only the literal reply "Y" counts as success. Any other reply shows the
                // service's message, if there is one, and keeps the form as filled.
                if (rd.Data.ToString() == "Y")
                {
                    Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("MembershipCompleted", Module_Main.cultureInfo));
                    // UserEmail is read here as the argument, before Clear inside ReturnToLogin
                    // empties it.
                    ReturnToLogin(UserEmail);
                }
                else
                {
                    ShowReply(rd);
                }
            });
        }

        /// <summary>
        /// Back on the login page with the account's e-mail filled in. Called from the worker, so
        /// the page is emptied without stopping it.
        /// </summary>
        protected void ReturnToLogin(string email)
        {
            Clear();
            // This is set after Clear, which empties only this page's fields; email still holds
            // the value passed in.
            _mainWindowModel.loginViewModel.UserID = email;
            _mainWindowModel.VisibleIDX = 0;
        }

        public void OpenLink(string link)
        {
            try
            {
                // An empty link, as before Initialize's reply arrives, is ignored. A failure to
                // start is only written to debug output.
                if (!string.IsNullOrEmpty(link))
                    Process.Start(link);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }
    }
}
