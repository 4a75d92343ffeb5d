/*
 * Sends each request the desktop client makes to its backend and turns the JSON reply into a
 * RepData. Each method builds a query string or form dictionary tagged with ParamLANG, calls
 * WebController, parses the reply with Newtonsoft, and sets IsLogout, IsExcept, Msg and Data from
 * the reply's result code. The static fields are shared state. GetHostInfo rewrites Method and
 * Host, which GetServiceHost joins into every later address. SetMobileLogin fills MyInfo and its
 * token cookie, which the signed-in calls send back. So SetParamLANG and GetHostInfo come before
 * the other calls, and login comes before any call that passes MyInfo.Cookies.
 */
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using MelneTra.Model;
using static MelneTra.Module_Main;

namespace MelneTra
{
    /// <summary>
    /// Holds only static members, so every caller in the process shares one Method, Host, ParamLANG
    /// and version state. A change made by one call is seen by every later request.
    /// </summary>
    public class APIHelper
    {
        /// <summary>
        /// Scheme part of the service address. It keeps its trailing "://" because GetServiceHost
        /// joins it to Host with no separator. GetHostInfo replaces it with the scheme taken from
        /// the looked-up domain.
        /// </summary>
        public static string Method = "https://";
        /// <summary>
        /// Host part of the service address, with no scheme and no trailing slash, since every path
        /// handed to GetServiceHost begins with "/". GetHostInfo overwrites it on a Y reply.
        /// </summary>
        public static string Host = "service-host.example";

        public static readonly string ControllerPath = "/lib/control.siso";
        public static readonly string ChargeControllerPath = "/_adm/mobilecard.payment.siso";

        //언어 정보
        public static string ParamLANG = "";

        public static string KaKaoLink = "";
        public static string WechatLink = "";
        public static string RealTalkLink = "";
        /// <summary>
        /// Filled by Versionchk from the reply's data.update_file when the server answers Y. It
        /// stays empty until then.
        /// </summary>
        public static string UpdatePath = "";
        /// <summary>
        /// Starts as the running build's product version. Versionchk replaces it with the server's
        /// data.version on a Y reply, so before that call it equals the installed version.
        /// </summary>
        public static string LatestVersion = System.Windows.Forms.Application.ProductVersion;

        [DebuggerStepThrough]
        public static string GetServiceHost(string Path = "")
        {
            return Method + Host + Path;
        }

        public static void SetParamLANG()
        {
            // Keeps the text after the first hyphen of the culture name, upper-cased. "ko-KR"
            // gives "KR", "zh-Hans-CN" gives "HANS" (element 1, not the last), and a neutral name
            // such as "en" with no hyphen gives "". Every request reads this value, so this runs
            // before them for LANG to be filled.
            ParamLANG = Module_Main.cultureInfo.Name.Contains("-") ? Module_Main.cultureInfo.Name.Split('-')[1].Trim().ToUpper() : "";
        }

        [DebuggerStepThrough]
        public static RepData GetHostInfo()
        {
            // Starts as a failure-shaped reply: Result "N", empty Data and Msg. When a
            // ThreadAbortException is caught nothing else is set, so these defaults are what the
            // caller gets.
            var ReturnData = new RepData()
            {
                Result = "N",//Y-호스트정보 사용 N-호스트 정보 사용하지 않음
                Data = "",
                Msg = ""
            };

            // The request, the parsing and the branch on the result code all sit inside one try.
            // Network errors, bad JSON and missing keys therefore end in the catch blocks instead
            // of reaching the caller.
            try
            {
                // The lookup goes to its own fixed address rather than through GetServiceHost,
                // because the service address is what this call fetches. The reply is trimmed and
                // parsed. A body that is not a JSON object makes JObject.Parse throw, which lands
                // in the general catch below.
                var Result = WebController.GET($"https://domain-lookup.example/getDomailUrl?LANG={ParamLANG}").Trim();
                var jObject = JObject.Parse(Result);

                // A missing "result" or "message" key reads as "". A reply without a result code
                // therefore drops through every comparison to the final else branch.
                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                // The same four-way branch recurs in each request method. The logged-out message
                // text or result "Z" sets IsLogout; "N" sets IsExcept with the server's message;
                // "Y" is success; anything else sets IsExcept with a fallback message. The logout
                // test comes first, so an "N" reply carrying the logged-out text counts as a
                // logout.
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    // Returned with IsLogout true and IsExcept false; the caller decides what to
                    // do on a logout.
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    // Result "N" returns the server's message unchanged, possibly empty. Unlike
                    // the final else branch, no fallback text is filled in.
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    Method = (jObject["domainurl"] != null && jObject["domainurl"].ToString().Contains("://")) ? jObject["domainurl"].ToString().strSplit("://")[0] + "://" : ""; //https:// 담기
                    Host = (jObject["domainurl"] != null && jObject["domainurl"].ToString().Contains("://")) ? jObject["domainurl"].ToString().strSplit("://")[1] : ""; //서버주소 담기
                    // HomePageUrl, reached through the static import of Module_Main, gets the same
                    // base address without a path.
                    HomePageUrl = Method + Host;
                    // Data carries the string "Y", matching Result, so callers can test either
                    // field for success.
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    // Unrecognised result codes keep the server's message when there is one.
                    // Otherwise they take the localized text under resource key TNCINGPTA for the
                    // current culture.
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                // The message the caller receives is the last one set here: the localized resource
                // text for the current culture. IsExcept tells the caller to treat the call as
                // failed, and the exception details are not passed on.
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "호스트 정보를 불러오던중 문제가 발생하였습니다. 인터넷 상태확인후 프로그램을 재실행해주세요.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후프로그램을재실행해주세요", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            // Reached only through one of the catch blocks, since every branch inside the try
            // returns.
            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMobileDomain()
        {
            // Data starts as a dictionary that already holds the three keys with empty values. A
            // caller can therefore index di_terms, di_personal_information and
            // di_financial_information whatever the outcome.
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new Dictionary<string, string>() {
                    { "di_terms", "" },
                    { "di_personal_information", "" },
                    { "di_financial_information", "" }
                },
                Msg = ""
            };

            try
            {
                // Built through GetServiceHost, so the address depends on GetHostInfo having set
                // Method and Host first. No cookies are sent, as this is read before login.
                var Result = WebController.GET($"{GetServiceHost("/getMobileDomain")}?LANG={ParamLANG}").Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // Each value comes from the first element of the reply's data array. It falls
                    // back to "" when data, its first element or that key is missing, and further
                    // elements are ignored.
                    var data = new Dictionary<string, string>() {
                    { "di_terms", jObject["data"] != null && jObject["data"][0] != null && jObject["data"][0]["di_terms"] != null ? jObject["data"][0]["di_terms"].ToString() : "" },
                    { "di_personal_information", jObject["data"] != null && jObject["data"][0] != null && jObject["data"][0]["di_personal_information"] != null ? jObject["data"][0]["di_personal_information"].ToString() : "" },
                    { "di_financial_information", jObject["data"] != null && jObject["data"][0] != null && jObject["data"][0]["di_financial_information"] != null ? jObject["data"][0]["di_financial_information"].ToString() : "" }
                    };
                    // The filled dictionary replaces the default one, so callers get the server's
                    // three values under the same keys.
                    ReturnData.Data = data;
                    ReturnData.Result = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "이용약관을 불러오던중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> Versionchk(CancellationTokenSource cts)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // Awaited with the token of the passed CancellationTokenSource, and cate=PC is
                // fixed. If cancellation or a network error makes the request throw, the general
                // catch below reports it like any other failure.
                var Result = await WebController.ReqeustGetAsync(GetServiceHost("/versionchk") + $"?LANG={ParamLANG}&cate=PC", cts: cts.Token);
                // Writing the raw reply before parsing means a body that JObject.Parse rejects
                // still appears in the debugger output.
                Debug.WriteLine("Versionchk() Result::" + Result);
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    //최신 버전 저장
                    LatestVersion = jObject["data"]["version"].ToString();
                    // Both values are read from the reply's data object without null checks. If
                    // data or either key is missing, the resulting NullReferenceException is
                    // caught and reported as a failure. LatestVersion may already have changed
                    // when only update_file is absent.
                    UpdatePath = jObject["data"]["update_file"].ToString();
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                // As elsewhere, the caller sees the localized retry text and IsExcept, not the
                // exception details.
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "버전정보를 불러오던중 문제가 발생하였습니다. 인터넷 상태확인후 프로그램을 재실행해주세요.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData MobileMemberEMAILConfirm(string UserEmail)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // The address is URL-encoded before it goes into the form; LANG goes in as is.
                var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "email", HttpUtility.UrlEncode(UserEmail) }  };

                // Sent synchronously with no cookies, because this check comes before sign-up and
                // login. The calling thread waits until WebController.POST returns.
                var Result = WebController.POST(PostData, GetServiceHost("/mobilememberEMAILConfirm")).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // Success carries only the "Y" code in Data; the server's message, if any,
                    // stays in Msg for display.
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "이메일체크중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileOTPMemberCheck(string UserEmail, string userCertNum)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // The address and the code the user typed are sent together, both URL-encoded.
                var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "email", HttpUtility.UrlEncode(UserEmail) } ,
                                                                { "otp", HttpUtility.UrlEncode(userCertNum) } };

                // Like the address check, this is sent synchronously and without cookies.
                var Result = WebController.POST(PostData, GetServiceHost("/setmobileOTPMemberCheck")).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "인증메일발송중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileMemberRegi(string UserID, string UserPW, string UserNickName, string UserPhoneNum, string MessengerCode, string MessengerID, string ConfirmCode)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // Sign-up form: credentials, nickname, phone and messenger details are
                // URL-encoded, while auth_level, conn and user_info_yn are fixed literals. uniq is
                // the same EnvironmentInfo.Guid that login and connection calls send, and
                // devicemodel is the GetPCInfo text. The server thus sees the registering machine
                // under the same identifier.
                var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "id", HttpUtility.UrlEncode(UserID) } ,
                                                                { "pass", HttpUtility.UrlEncode(UserPW) },
                                                                { "name", HttpUtility.UrlEncode(UserNickName) },
                                                                { "hp", HttpUtility.UrlEncode(UserPhoneNum) },
                                                                { "messenger_code", HttpUtility.UrlEncode(MessengerCode) },
                                                                { "messenger_id", HttpUtility.UrlEncode(MessengerID) },
                                                                { "auth_level", "01001000" },
                                                                { "uniq", HttpUtility.UrlEncode(EnvironmentInfo.Guid) },
                                                                { "devicemodel", HttpUtility.UrlEncode(Module_Main.GetPCInfo()) },
                                                                { "conn", "PC" },
                                                                { "user_info_yn", "Y" },
                                                                { "otp", HttpUtility.UrlEncode(ConfirmCode) } };

                // Posted without cookies, since no account or session exists yet.
                var Result = WebController.POST(PostData, GetServiceHost("/setMobileMemberRegi")).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "회원가입중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData FindMobileMemberPWEmail(string UserEmail)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // The address goes in under the key "id", the same key login uses for the account
                // name.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG },
                    { "id", HttpUtility.UrlEncode(UserEmail) }
                };

                var Result = WebController.POST(PostData, GetServiceHost("/findMobileMemberPWEmail")).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    // Logout
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "비밀번호찾기중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileFindPassUpdate(string UserID, string UserPW, string ConfirmCode)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // The id, the new password and the code are URL-encoded. This reset flow sends no
                // cookies because the user is not signed in.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG },
                    { "id",  HttpUtility.UrlEncode(UserID) },
                    { "new_pass",  HttpUtility.UrlEncode(UserPW) },
                    { "otp", HttpUtility.UrlEncode(ConfirmCode)}
                };

                var Result = WebController.POST(PostData, GetServiceHost("/setMobileFindPassUpdate")).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "비밀번호변경중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> SetMobileLogin(string UserID, string UserPW, CancellationTokenSource cts)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {

                // The password goes in the request body, never in the address.
                var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "id", HttpUtility.UrlEncode(UserID) },
                                                                { "pass", HttpUtility.UrlEncode(UserPW) },
                                                                { "uniq", HttpUtility.UrlEncode(EnvironmentInfo.Guid) },
                                                                { "conn", "PC" } };
                // Login is posted without cookies, since the token it returns is what later calls
                // send. The awaited request observes the passed token.
                var Result = await WebController.ReqeustPostAsync(PostData, GetServiceHost("/setMobileLogin"), cts: cts.Token);
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    //로그인 정보 저장
                    MyInfo.idx = jObject["data"] != null && jObject["data"]["idx"] != null ? jObject["data"]["idx"].ToString() : "";
                    // Account fields are read from the nested data object. A missing object or key
                    // leaves "" rather than throwing.
                    MyInfo.id = jObject["data"] != null && jObject["data"]["id"] != null ? jObject["data"]["id"].ToString() : "";
                    MyInfo.name = jObject["data"] != null && jObject["data"]["name"] != null ? jObject["data"]["name"].ToString() : "";
                    MyInfo.use_is = jObject["data"] != null && jObject["data"]["use_is"] != null ? jObject["data"]["use_is"].ToString() : "";
                    
                    // The remaining values sit at the top level of the reply, not under data, and
                    // each missing key becomes "".
                    MyInfo.event_device_check = jObject["event_device_check"] != null ? jObject["event_device_check"].ToString() : "";
                    MyInfo.event_check = jObject["event_check"] != null ? jObject["event_check"].ToString() : "";

                    MyInfo.pay_check = jObject["pay_check"] != null ? jObject["pay_check"].ToString() : "";
                    MyInfo.device_max_cnt = jObject["device_max_cnt"] != null ? jObject["device_max_cnt"].ToString() : "";
                    MyInfo.device_cnt = jObject["device_cnt"] != null ? jObject["device_cnt"].ToString() : "";
                    MyInfo.device_check = jObject["device_check"] != null ? jObject["device_check"].ToString() : "";
                    // TokenID is the session value. Once stored in MyInfo.Cookies just below, it
                    // authenticates every later call made with MyInfo.Cookies.
                    MyInfo.TokenID = jObject["TokenID"] != null ? jObject["TokenID"].ToString() : "";
                    MyInfo.ErrCODE = jObject["ErrCODE"] != null ? jObject["ErrCODE"].ToString() : "";

                    // The three wg_ values are trimmed, so a whitespace-only value becomes "" and
                    // counts as missing in the check below.
                    MyInfo.wg_ip = jObject["wg_ip"] != null ? jObject["wg_ip"].ToString().Trim() : "";
                    MyInfo.wg_privatekey = jObject["wg_privatekey"] != null ? jObject["wg_privatekey"].ToString().Trim() : "";
                    MyInfo.wg_publickey = jObject["wg_publickey"] != null ? jObject["wg_publickey"].ToString().Trim() : "";

                    //api쿠키저장 toke_id 저장등
                    MyInfo.Cookies.Add(new Uri(Method + Host), new Cookie("TOKEN_ID", MyInfo.TokenID));

                    // Data is first set to "Y" and then overwritten by exactly one of the four
                    // branches below. Data, not Result, therefore tells the caller the outcome:
                    // "WG", "Y", "D" or "N".
                    ReturnData.Data = ReturnData.Result.ToString();
                    Debug.WriteLine("Module_Main.MyInfo.wg_ip::" + Module_Main.MyInfo.wg_ip);
                    Debug.WriteLine("Module_Main.MyInfo.wg_publickey::" + Module_Main.MyInfo.wg_publickey);
                    // The order matters. A missing wg_ value wins even when the device is already
                    // registered, and device_check is looked at only when all three values are
                    // present.
                    if ((string.IsNullOrEmpty(MyInfo.wg_ip) || string.IsNullOrEmpty(MyInfo.wg_privatekey) || string.IsNullOrEmpty(MyInfo.wg_publickey)))
                    {
                        ReturnData.Data = "WG";//와이어가드 인증 및 와이어가드 서버에 클라이언트 정보 저장
                    }
                    else if (MyInfo.device_check == "Y")
                    {
                        // device_check "Y" skips registration entirely and reports "Y".
                        ReturnData.Data = "Y";
                    }
                    else if (MyInfo.device_check == "N" && (MyInfo.GetDeviceMaxCnt() - MyInfo.GetDeviceCnt()) < 1)
                    {
                        // With device_check "N" and no free slot, the caller gets "D". Example:
                        // GetDeviceMaxCnt() 3 and GetDeviceCnt() 3 give 0, below 1, so "D"; 3 and
                        // 1 give 2 and fall to the registration branch. A device_check other than
                        // "Y" or "N" also falls there.
                        ReturnData.Data = "D";//기기 정리페이지로 이동
                    }
                    else
                    {
                        //기기인증처리 3번 시도
                        // Not signed in unless one of the tries registers the device; the last
                        // try's message is what the login shows.
                        ReturnData.Data = "N";
                        // Each try is a synchronous call that needs the TOKEN_ID cookie added
                        // above, so the cookie must be stored before this loop. With three non-Y
                        // replies the login ends as "N" with the third message. A "Y" on the first
                        // try skips the other two.
                        for (int i = 0; i < 3; i += 1)
                        {
                            // Sends the device limit and event flag just read from the login
                            // reply, the GetPCInfo text as agent, and this machine's Guid.
                            var SetMobileDeviceRegi = APIHelper.SetMobileDeviceRegi(MyInfo.device_max_cnt, MyInfo.event_check, GetPCInfo(), EnvironmentInfo.Guid);
                            ReturnData.Msg = SetMobileDeviceRegi.Msg;
                            // SetMobileDeviceRegi's Data stays "" unless its server reply is "Y",
                            // so only a confirmed registration ends the loop.
                            if (SetMobileDeviceRegi.Data.ToString() == "Y")
                            {
                                ReturnData.Data = "Y";
                                // Leaving at the first success keeps that try's message in Msg.
                                break;
                            }
                        }
                    }
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
                // Only logged. The method then returns whatever ReturnData holds at that point.
                Debug.WriteLine("★ SetMobileLogin Abort");
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                // The caller sees the localized login-failure text. MyInfo may already hold values
                // from a reply whose later processing threw.
                ReturnData.Msg = resourceManager.GetString("로그인중문제가발생하였습니다인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileDeviceRegi(string DeviceMaxCnt, string EventCheck, string Agent, string uniq)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // The machine Guid travels in the "fcm" slot. device_max_cnt and event_check are
                // passed through unencoded as received from login, while the agent text is
                // URL-encoded.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG },
                    { "device_max_cnt",  DeviceMaxCnt },
                    { "event_check", EventCheck },
                    { "conn", "PC" },
                    { "fcm", EnvironmentInfo.Guid },//재활용
                    { "agent", HttpUtility.UrlEncode(Agent)}
                };

                // Unlike the account calls above, this one sends MyInfo.Cookies, so it depends on
                // SetMobileLogin having stored the TOKEN_ID cookie.
                var Result = WebController.POST(PostData, GetServiceHost("/setMobileDeviceRegi"), cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "기기등록중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMobileDevice()
        {
            // Data starts as an empty list, so a failed call still hands back a list rather than
            // null.
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new List<DeviceData>(),
                Msg = ""
            };

            try
            {
                // Signed-in call: the cookies from MyInfo carry the session token.
                var Result = WebController.GET(GetServiceHost("/getMobileDevice") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // The data array is deserialized into DeviceData objects. A reply without data
                    // makes ToString throw on null; that is caught and reported as a failure,
                    // leaving Data as the empty list.
                    ReturnData.Data = JsonConvert.DeserializeObject<List<DeviceData>>(jObject["data"].ToString());
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "등록된기기 조회중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileAllDeviceDel()
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // Only LANG is posted; which account's devices are removed rests on the session
                // cookie.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG }
                };

                var Result = WebController.POST(PostData, GetServiceHost("/setMobileAllDeviceDel"), cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "등록된기기 삭제중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileDeviceDel(DeviceData deviceData)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // The device is identified by the uniq value of the DeviceData the caller picked,
                // sent without URL-encoding.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG },
                    { "uniq", deviceData.uniq }
                };

                var Result = WebController.POST(PostData, GetServiceHost("/setMobileDeviceDel"), cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "등록된기기 삭제중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMobilePayment()
        {
            // Data starts as an empty list that the Y branch appends to rather than replaces.
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new List<ChargeData>(),
                Msg = ""
            };

            try
            {
                // A signed-in request with pay_os=PC fixed in the query.
                var Result = WebController.GET(GetServiceHost("/getMobilePayment") + $"?LANG={ParamLANG}&pay_os=PC", cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // Products come in up to five groups, device_cnt_1 to device_cnt_5, appended
                    // in that order into one flat list. Absent groups are skipped and any further
                    // group is ignored. Example: group 1 with two items and group 3 with one item
                    // give a three-item list, group 1's items first. A reply with no data object
                    // throws here and is reported as a failure.
                    if (jObject["data"]["device_cnt_1"] != null)
                    {
                        (ReturnData.Data as List<ChargeData>).AddRange(JsonConvert.DeserializeObject<List<ChargeData>>(jObject["data"]["device_cnt_1"].ToString()));
                    }

                    if (jObject["data"]["device_cnt_2"] != null)
                    {
                        (ReturnData.Data as List<ChargeData>).AddRange(JsonConvert.DeserializeObject<List<ChargeData>>(jObject["data"]["device_cnt_2"].ToString()));
                    }

                    if (jObject["data"]["device_cnt_3"] != null)
                    {
                        (ReturnData.Data as List<ChargeData>).AddRange(JsonConvert.DeserializeObject<List<ChargeData>>(jObject["data"]["device_cnt_3"].ToString()));
                    }

                    if (jObject["data"]["device_cnt_4"] != null)
                    {
                        (ReturnData.Data as List<ChargeData>).AddRange(JsonConvert.DeserializeObject<List<ChargeData>>(jObject["data"]["device_cnt_4"].ToString()));
                    }

                    if (jObject["data"]["device_cnt_5"] != null)
                    {
                        (ReturnData.Data as List<ChargeData>).AddRange(JsonConvert.DeserializeObject<List<ChargeData>>(jObject["data"]["device_cnt_5"].ToString()));
                    }
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "상품조회중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMobileChatinfo()
        {
            // Data starts as an empty ChargeInfoData, so callers can read its fields after a
            // failure.
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new ChargeInfoData(),
                Msg = ""
            };

            try
            {
                var Result = WebController.GET(GetServiceHost("/getMobileChatinfo") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    Debug.WriteLine(jObject["data"].ToString());
                    // The data object is deserialized whole into ChargeInfoData. The debug lines
                    // around it only write to the debugger output.
                    ReturnData.Data = JsonConvert.DeserializeObject<ChargeInfoData>(jObject["data"].ToString());
                    Debug.WriteLine("(ReturnData.Data as ChargeInfoData).wechat::" + (ReturnData.Data as ChargeInfoData).wechat);

                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "결제코드조회중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobilePaymentRegi(ChargeData chargeData, string PayType, string UserName)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // itemidx comes from the chosen product's idx and pay_type is passed through; only
                // the buyer name is URL-encoded. uniq ties the request to this machine's Guid.
                var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "itemidx", chargeData.idx },
                                                                { "pay_type", PayType } ,
                                                                { "user_name", HttpUtility.UrlEncode(UserName) },
                                                                { "uniq", EnvironmentInfo.Guid }};

                var Result = WebController.POST(PostData, GetServiceHost("/setMobilePaymentRegi"), cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    //결과저장 
                    ReturnData.Data = "Y";
                    // On "Y" the server's message is discarded and replaced with the localized
                    // deposit-request text, so callers always show the same confirmation.
                    ReturnData.Msg = "입금확인 요청이 완료되었습니다. 입금후 하단 실시간 상담을 이용해 고객센터로 연락해주세요.";
                    ReturnData.Msg = resourceManager.GetString("입금확인요청이완료되었습니다입금후하단실시간상담을이용해고객센터로연락해주세요", cultureInfo);
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "W") //0원결제
                {
                    //0원 결제일 시에는 승인 결과(노티도착유무) 결과 확인 로직이 없기 때문에 "W"로 응답함.
                    ReturnData.Data = "W";
                    // Data "W" lets the caller tell this zero-amount path from "Y". IsExcept stays
                    // false and the server's message is kept.
                    return ReturnData;
                }
                else
                {
                    // There is no separate "N" branch here, so an "N" reply lands in this else.
                    // IsExcept is set, and an empty message is replaced by the TNCINGPTA fallback
                    // text, unlike in the N branch of the other methods.
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "결제정보등록중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMyPaymentlist()
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new List<PaymentInfoData>(),
                Msg = ""
            };

            try
            {
                var Result = WebController.GET(GetServiceHost("/getMyPaymentlist") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // The data array becomes a list of PaymentInfoData. A missing data key throws
                    // and leaves Data as the initial empty list, with IsExcept set.
                    ReturnData.Data = JsonConvert.DeserializeObject<List<PaymentInfoData>>(jObject["data"].ToString());

                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "결제내역조회중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMobileMyinfo()
        {
            // Starts with an empty MyinfoData, so a failed call still returns an object.
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new MyinfoData(),
                Msg = ""
            };

            try
            {
                var Result = WebController.GET(GetServiceHost("/getMobileMyinfo") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // The data object is mapped onto MyinfoData in one step, replacing the empty
                    // default.
                    ReturnData.Data = JsonConvert.DeserializeObject<MyinfoData>(jObject["data"].ToString());

                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "내정보조회중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMobileNoticList()
        {
            // The empty list is what callers get on every non-Y path.
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new List<NoticeData>(),
                Msg = ""
            };

            try
            {
                var Result = WebController.GET(GetServiceHost("/getMobileNoticList") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // Notices are the data array mapped onto NoticeData; a missing data key throws
                    // and is reported as a failure.
                    ReturnData.Data = JsonConvert.DeserializeObject<List<NoticeData>>(jObject["data"].ToString());

                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "공지사항 조회중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMobileFAQList()
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new List<FAQData>(),
                Msg = ""
            };

            try
            {
                var Result = WebController.GET(GetServiceHost("/getMobileFAQList") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // The data array is mapped onto FAQData in one step; nothing is filtered or
                    // reordered here.
                    ReturnData.Data = JsonConvert.DeserializeObject<List<FAQData>>(jObject["data"].ToString());

                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "자주묻는질문 조회중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetMobileQNAList()
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new List<QnaData>(),
                Msg = ""
            };

            try
            {
                var Result = WebController.GET(GetServiceHost("/getMobileQNAList") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // The data array becomes a list of QnaData; a missing key throws and leaves
                    // the empty default list.
                    ReturnData.Data = JsonConvert.DeserializeObject<List<QnaData>>(jObject["data"].ToString());

                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "상담문의 조회중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileQNASend(string SelectedModelItem, string SelectedCommunicationItem, string Title, string Content)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // SelectedCommunicationItem is sent as cate and SelectedModelItem as cate2, both
                // raw. Title and contents are URL-encoded.
                var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "cate", SelectedCommunicationItem },
                                                                { "cate2", SelectedModelItem } ,
                                                                { "title", HttpUtility.UrlEncode(Title) },
                                                                { "contents", HttpUtility.UrlEncode(Content)} };

                // A signed-in synchronous post; success carries only "Y" in Data.
                var Result = WebController.POST(PostData, GetServiceHost("/setMobileQNASend"), cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "상담문의 등록중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> GetVpnServerlist(string type, CancellationTokenSource cts)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new List<ServerData>(),
                Msg = ""
            };

            try
            {
                // server_type is inserted into the query unencoded. This async request sends the
                // session cookies and observes the caller's token.
                var Result = await WebController.ReqeustGetAsync(GetServiceHost("/getVpnServerlist") + $"?LANG={ParamLANG}&server_type={type}", cookies: MyInfo.Cookies, cts: cts.Token);
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // The list is read from the top-level serverlist key, not data. A missing key
                    // throws and is reported as a failure.
                    ReturnData.Data = JsonConvert.DeserializeObject<List<ServerData>>(jObject["serverlist"].ToString());

                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                // Here Msg is the full exception text with no localized replacement, so a caller
                // that shows Msg displays it as is.
                ReturnData.Msg = ex.ToString();
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> GetMobileServerUpdateTime(CancellationTokenSource cts, string type = "")
        {
            // Every type starts a hundred years in the past. Any real update time read from the
            // server is therefore later than the default, and a type whose request fails stays
            // older than any real one.
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new Dictionary<string, DateTime>()
                {
                    {"IKEV",DateTime.Now.AddYears(-100) },
                    {"SSR",DateTime.Now.AddYears(-100) },
                    {"STEALTH",DateTime.Now.AddYears(-100) },
                    {"WG",DateTime.Now.AddYears(-100) },
                },
                Msg = ""
            };

            try
            {
                var Types = new List<string>();
                // An empty or null type queries all four kinds in turn; any other value queries
                // only that one.
                if (string.IsNullOrEmpty(type)) Types = new List<string>() { "IKEV", "SSR", "STEALTH", "WG" };
                else Types = new List<string>() { type};
                // Requests run one after another, each awaited before the next starts.
                foreach(var ServerType in Types)
                {
                    try
                    {
                        var Result = await WebController.ReqeustGetAsync(GetServiceHost("/getMobileServerUpdateTime") + $"?LANG={ParamLANG}&type={ServerType}", cookies: MyInfo.Cookies, cts: cts.Token);
                        var jObject = JObject.Parse(Result);

                        // Result and Msg are overwritten on each pass, so after the loop they
                        // describe the last type queried. IsExcept, once set by any type, stays
                        // set.
                        ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                        ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                        // A logout reply ends the whole method at once, and types not yet queried
                        // keep their hundred-year-old defaults.
                        if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                        {
                            //로그아웃
                            ReturnData.IsLogout = true;
                            return ReturnData;
                        }
                        else if (ReturnData.Result.ToString() == "N")
                        {
                            // No return here: the flag is set and the loop continues with the next
                            // type.
                            ReturnData.IsExcept = true;
                        }
                        else if (ReturnData.Result.ToString() == "Y")
                        {
                            // TryParse always assigns its out argument. On a parse failure dt
                            // becomes DateTime.MinValue, not the value set here, and that is what
                            // gets stored. A missing server_updatetime throws and is handled by
                            // the per-type catch. A type outside the four defaults is added as a
                            // new key.
                            DateTime dt = DateTime.Now.AddDays(-100);
                            DateTime.TryParse(jObject["server_updatetime"].ToString(), out dt);
                            (ReturnData.Data as Dictionary<string, DateTime>)[ServerType] = dt;
                        }
                        else
                        {
                            // Unknown codes set IsExcept and the fallback message but, like "N",
                            // do not stop the loop.
                            ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                            ReturnData.IsExcept = true;
                        }
                    }
                    catch (ThreadAbortException exa)
                    {
                    }
                    catch (Exception ex)
                    {
                        // A failure for one type is only written to debug output. The loop moves
                        // on, IsExcept is not set, and that type keeps its default time.
                        Debug.WriteLine(ex.ToString());
                    }
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                // Reached only if something outside the per-type try throws, since each request
                // has its own catch.
                ReturnData.Msg = ex.ToString();
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileFavorite(string serverIDX)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // server_idx is sent raw, together with the session cookies.
                var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "server_idx", serverIDX }};

                var Result = WebController.POST(PostData, GetServiceHost("/setMobileFavorite"), cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                // The favorite value is read before branching, so on success Data carries it, or
                // "" when the key is absent.
                var favorite = jObject["favorite"] != null ? jObject["favorite"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = favorite;
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
                // Only the abort path sets Abort; Data stays "" and IsExcept stays false.
                ReturnData.Abort = true;
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "즐겨찾기 등록중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> SetMobileVPNConnect(ServerData serverData, CancellationTokenSource cts)
        {
            // Connection-related calls reverse the defaults to Result "" and Data "N". A caller
            // testing Data sees "N" on every path except an explicit "Y" reply.
            var ReturnData = new RepData()
            {
                Result = "",
                Data = "N",
                Msg = ""
            };


            // The null check sits before the try. It returns a fixed, non-localized message with
            // IsExcept set, without making any request.
            if (serverData == null)
            {
                Debug.WriteLine("SetMobileVPNConnect serverData==null");
                ReturnData.Msg = "연결할 서버가 없습니다.";
                ReturnData.IsExcept = true;
                return ReturnData;
            }

            try
            {
                // The selected server's index and this machine's Guid identify the connection on
                // the server side.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG },
                    { "server_idx", serverData.server_idx },
                    { "uniq", EnvironmentInfo.Guid}

                };

                // Awaited with the session cookies and the caller's token. A thrown cancellation
                // is caught as a general exception below.
                var Result = await WebController.ReqeustPostAsync(PostData, GetServiceHost("/setMobileVPNConnect"), cookies: MyInfo.Cookies, cts: cts.Token);
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
                // Abort is set and the method returns with Data still "N".
                ReturnData.Abort = true;
            }
            catch (Exception ex)
            {
                // Msg holds the raw exception text here, not a localized message.
                ReturnData.Msg = ex.ToString();
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> SetMobileVPNdeConnect(ServerData serverData, CancellationTokenSource cts)
        {
            var ReturnData = new RepData()
            {
                Result = "",
                Data = "N",
                Msg = ""
            };


            // Unlike SetMobileVPNConnect, the null case returns with IsExcept but an empty Msg.
            if (serverData == null)
            {
                Debug.WriteLine("SetMobileVPNdeConnect() serverData==null");
                ReturnData.IsExcept = true;
                return ReturnData;
            }

            try
            {
                // The server index is sent under the key connect_idx here, not server_idx.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG },
                    { "connect_idx", serverData.server_idx }
                };

                // Same async pattern as the connect call: session cookies plus the caller's token.
                var Result = await WebController.ReqeustPostAsync(PostData, GetServiceHost("/setMobileVPNdeConnect"), cookies: MyInfo.Cookies, cts: cts.Token);
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
                ReturnData.Abort = true;
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobileWG(string publickey, string privatekey)
        {
            var ReturnData = new RepData()
            {
                Result = "",
                Data = "N",
                Msg = ""
            };

            try
            {
                // Both keys are posted raw in the form, and this call sends the session cookies.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG },
                    { "publickey", publickey },
                    {"privatekey",privatekey}
                };

                var Result = WebController.POST(PostData, GetServiceHost("/setMobileWG"), cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";

                // In this method the logout case does not set IsLogout. Data takes the reply's
                // result, for example "Z", and IsLogout stays false, so callers must look at Data
                // to see it.
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    // Only a "Y" reply turns Data into "Y"; every other path leaves "N" or the
                    // logout result code.
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
                ReturnData.Abort = true;
            }
            catch (Exception ex)
            {
                // An exception yields IsExcept with an empty Msg; no text is filled in.
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> SetConnectWireguard(string ServerIp, string ServerKey, string ServerIdx, CancellationTokenSource cts)
        {
            var ReturnData = new RepData()
            {
                Result = "",
                Data = "N",
                Msg = ""
            };

            try
            {
                // Only the key is URL-encoded; ip and serveridx are sent as given.
                var PostData = new Dictionary<string, string>
                {
                    { "LANG", ParamLANG },
                    { "ip", ServerIp },
                    {"key",HttpUtility.UrlEncode(ServerKey) },
                    {"serveridx",ServerIdx }
                };

                var Result = await WebController.ReqeustPostAsync(PostData, GetServiceHost("/setConnectWireguard"), cookies: MyInfo.Cookies, cts: cts.Token);
                // The raw reply goes to debug output before parsing, so bodies that fail to parse
                // are still visible.
                Debug.WriteLine("SetConnectWireguard Result::" + Result);
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";

                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
                ReturnData.Abort = true;
            }
            catch (Exception ex)
            {
                // The exception goes only to debug output. The caller gets IsExcept, Data "N" and
                // an empty Msg.
                Debug.WriteLine(ex.ToString());
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> SetTrafficUpdate(string traffic, string last_pay_idx,CancellationTokenSource cts)
        {
            var ReturnData = new RepData()
            {
                Result = "",
                Data = "N",
                Msg = ""
            };

            try
            {
               // traffic is sent as given and last_pay_idx is URL-encoded.
               var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "traffic", traffic },
                                                                {"last_pay_idx",HttpUtility.UrlEncode(last_pay_idx) }  };
                Debug.WriteLine(GetServiceHost("/setTrafficUpdate"));
                // Awaited with the session cookies and the caller's token; the debug line above
                // only prints the target address.
                var Result = await WebController.ReqeustPostAsync(PostData, GetServiceHost("/setTrafficUpdate"), cookies: MyInfo.Cookies, cts: cts.Token);

                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if ((ReturnData.Result.ToString() == "N") && (jObject["ErrCODE"] != null && jObject["ErrCODE"].ToString() == "COMMON07"))
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    // An "N" reply whose ErrCODE is COMMON07 is treated as a logout. This test
                    // sits before the plain "N" branch so that it wins; other error codes fall to
                    // IsExcept.
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
                ReturnData.Abort = true;
            }
            catch (Exception ex)
            {
                 // Any exception, including a thrown cancellation, yields IsExcept with Data "N"
                 // and an empty Msg.
                 ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData SetMobilePassUpdate(string UserPW, string userConfirmPW , string uniq)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // pass carries the current password and new_pass the value from userConfirmPW. All
                // three values, including the uniq the caller supplies, are URL-encoded.
                var PostData = new Dictionary<string, string> { { "LANG", ParamLANG },
                                                                { "pass",  HttpUtility.UrlEncode(UserPW) },
                                                                {"new_pass",  HttpUtility.UrlEncode(userConfirmPW) },
                                                                {"uniq",  HttpUtility.UrlEncode(uniq) } };

                // A signed-in synchronous post, so it depends on the session cookie from login.
                var Result = WebController.POST(PostData, GetServiceHost("/setMobilePassUpdate"), cookies: MyInfo.Cookies).Trim();
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "비밀번호변경중 문제가 발생하였습니다. 인터넷 상태확인후 다시시도 해주십시오.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static async Task<RepData> GetIPCheck(CancellationTokenSource cts)
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = "",
                Msg = ""
            };

            try
            {
                // A signed-in async check. Only the result code matters: Data gets "Y" on success
                // and nothing else from the reply is kept.
                var Result = await WebController.ReqeustGetAsync(GetServiceHost("/getIPCheck") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies, cts: cts.Token);
                Debug.WriteLine("GetIPCheck() Result::" + Result);
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    ReturnData.Data = ReturnData.Result.ToString();
                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                ReturnData.Msg = "버전정보를 불러오던중 문제가 발생하였습니다. 인터넷 상태확인후 프로그램을 재실행해주세요.";
                ReturnData.Msg = resourceManager.GetString("인터넷상태확인후다시시도해주십시오", cultureInfo);
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }

        [DebuggerStepThrough]
        public static RepData GetTunnelingIPlist()
        {
            var ReturnData = new RepData()
            {
                Result = "N",
                Data = new List<TunnelGroupData>(),
                Msg = ""
            };

            try
            {
                // Unlike most synchronous calls, the reply is not trimmed before parsing.
                var Result = WebController.GET(GetServiceHost("/getTunnelingIPlist") + $"?LANG={ParamLANG}", cookies: MyInfo.Cookies);
                var jObject = JObject.Parse(Result);

                ReturnData.Result = jObject["result"] != null ? jObject["result"].ToString() : "";
                ReturnData.Msg = jObject["message"] != null ? jObject["message"].ToString() : "";
                if ((ReturnData.Msg == "로그아웃 상태입니다.") || ReturnData.Result.ToString() == "Z")
                {
                    //로그아웃
                    ReturnData.IsLogout = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "N")
                {
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
                else if (ReturnData.Result.ToString() == "Y")
                {
                    var DataList = new List<TunnelGroupData>();

                    // serverlist is walked two levels deep: the outer loop takes each entry and
                    // the inner loop each child token of that entry, which must carry name and ip.
                    // A missing name or ip throws, and the whole call is reported as a failure.
                    foreach (var data in jObject["serverlist"])
                    {
                        foreach (var dataTkn in data)
                        {
                            TunnelGroupData tunnelGroupData = null;

                            // Tokens are grouped by name in order of first appearance. Example:
                            // (A, ip1), (B, ip2), (A, ip3) give group A with ip1 and ip3 and
                            // IPCount 2, then group B with ip2 and IPCount 1. Each lookup scans
                            // the list built so far.
                            if (!DataList.Any(x => x.Name == dataTkn["name"].ToString()))
                            {
                                // The new group is assigned inside the Add call, so the same
                                // object is both stored in the list and filled below.
                                DataList.Add(tunnelGroupData = new TunnelGroupData() { Name = dataTkn["name"].ToString() });
                            }
                            else
                            {
                                tunnelGroupData = DataList.Where(x => x.Name == dataTkn["name"].ToString()).First();
                            }

                            tunnelGroupData.TunnelingIPDatas.Add(dataTkn["ip"].ToString());
                            // IPCount is refreshed after every add, so it always equals the number
                            // of addresses stored in that group.
                            tunnelGroupData.IPCount = tunnelGroupData.TunnelingIPDatas.Count;
                        }
                    }

                    // The grouped list replaces the initial empty one only after all tokens are
                    // processed, so a failure midway leaves Data empty.
                    ReturnData.Data = DataList;

                    return ReturnData;
                }
                else
                {
                    ReturnData.Msg = ReturnData.Msg != "" ? ReturnData.Msg : resourceManager.GetString("TNCINGPTA", cultureInfo);
                    ReturnData.IsExcept = true;
                    return ReturnData;
                }
            }
            catch (ThreadAbortException exa)
            {
            }
            catch (Exception ex)
            {
                ReturnData.Msg = ex.ToString();
                // Msg is the exception text, not a localized message; IsExcept marks the failure.
                ReturnData.IsExcept = true;//예외처리해야되는 항목
            }

            return ReturnData;
        }
    }
}
