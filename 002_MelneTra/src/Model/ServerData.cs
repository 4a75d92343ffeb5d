/*
 * Holds one server entry whose properties all raise change notifications, so a bound list updates
 * as values change. The connect_limit and con_cnt strings are parsed into integers, and those
 * integer setters recompute ProgressValue as the percentage of capacity left. SetValues refreshes
 * an existing instance from another instance. IsConnect, IsVisible, ServerDataCnt and PingSpeed
 * are not copied by it, so a refresh keeps their current values.
 */
using Newtonsoft.Json;
using System.Diagnostics;
using System.Security.Cryptography;

namespace MelneTra.Model
{
    /// <summary>
    /// *****서버에서 Json으로 넘겨주는 데이터 입니다.
    /// Json형식에 맞으려면 Get과 Set에 따로 값처리를 해주자고 했었는데.. 서버에서 Json 형식으로 주니 괜히 값을 처리할 필요없었음.
    /// 그래도 Json에 포맷임.
    /// </summary>
    public class ServerData : ObservableObject
    {
        //app에서 셋팅해줌.
        [JsonIgnore]
        public bool IsConnect
        {
            // JsonIgnore keeps IsConnect, IsVisible and ServerDataCnt out of Newtonsoft.Json
            // serialization and deserialization, so parsing server data leaves them at their
            // defaults.
            get { return _IsConnect; }
            set { _IsConnect = value; OnPropertyChanged("IsConnect"); }
        }

        //서버데이터 출력을 위한 Filtering
        [JsonIgnore]
        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                _IsVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        //서버 타입 갯수
        [JsonIgnore]
        public int ServerDataCnt
        {
            get { return _ServerDataCnt; }
            set
            {
                _ServerDataCnt = value;
                // Writes the type and count to debug output on every assignment. Debug.WriteLine
                // calls are removed from builds compiled without the DEBUG symbol.
                Debug.WriteLine("_ServerDataCnt::" + this.server_type + " : " + this._ServerDataCnt);
                OnPropertyChanged("ServerDataCnt");
            }
        }

        public string server_idx
        {
            // The server-supplied string properties share one pattern: store the value, then
            // notify. The name passed to OnPropertyChanged must match the property name, or bound
            // views will not refresh.
            get { return _server_idx; }
            set
            {
                _server_idx = value;
                OnPropertyChanged("server_idx");
            }
        }

        public string server_name
        {
            get { return _server_name; }
            set
            {
                _server_name = value;
                OnPropertyChanged("server_name");
            }
        }

        public string server_ip
        {
            get { return _server_ip; }
            set
            {
                _server_ip = value;
                OnPropertyChanged("server_ip");
            }
        }

        public string server_type
        {
            get { return _server_type; }
            set
            {
                _server_type = value;
                OnPropertyChanged("server_type");
            }
        }

        public string server_domain
        {
            get { return _server_domain; }
            set
            {
                _server_domain = value;
                OnPropertyChanged("server_domain");
            }
        }


        public string server_port
        {
            get { return _server_port; }
            set
            {
                _server_port = value;
                OnPropertyChanged("server_port");
            }
        }


        public string server_key
        {
            get { return _server_key; }
            set
            {
                _server_key = value;
                OnPropertyChanged("server_key");
            }
        }

        public string server_keyfile
        {
            get { return _server_keyfile; }
            set
            {
                _server_keyfile = value;
                OnPropertyChanged("server_keyfile");
            }
        }

        public string connect_limit
        {
            get { return _connect_limit; }
            set
            {
                _connect_limit = value;
                int tempLimitCnt = 0;
                // A parse failure yields 0. Empty, non-numeric and out-of-range text all fail. A
                // limit of 0 makes ConnectLimitCount zero, which forces ProgressValue to 0.
                int.TryParse(_connect_limit, out tempLimitCnt);
                ConnectLimitCount = tempLimitCnt;
                OnPropertyChanged("connect_limit");
            }
        }


        public string publickey
        {
            get { return _publickey; }
            set
            {
                _publickey = value;
                OnPropertyChanged("publickey");
            }
        }


        public string use_is
        {
            get { return _use_is; }
            set
            {
                _use_is = value;
                OnPropertyChanged("use_is");
            }
        }


        public string country_code
        {
            get { return _country_code; }
            set
            {
                _country_code = value;
                OnPropertyChanged("country_code");
            }
        }


        public string aos_use_is
        {
            get { return _aos_use_is; }
            set
            {
                _aos_use_is = value;
                OnPropertyChanged("aos_use_is");
            }
        }


        public string ios_use_is
        {
            get { return _ios_use_is; }
            set
            {
                _ios_use_is = value;
                OnPropertyChanged("ios_use_is");
            }
        }


        public string pc_use_is
        {
            get { return _pc_use_is; }
            set
            {
                _pc_use_is = value;
                OnPropertyChanged("pc_use_is");
            }
        }

        public string mac_use_is
        {
            get { return _mac_use_is; }
            set
            {
                _mac_use_is = value;
                OnPropertyChanged("mac_use_is");
            }
        }

        public string tv_use_is
        {
            get { return _tv_use_is; }
            set
            {
                _tv_use_is = value;
                OnPropertyChanged("tv_use_is");
            }
        }


        /// <summary>
        /// Parses into ConnectCount, and that setter recomputes ProgressValue; unparsable text
        /// counts as 0.
        /// </summary>
        public string con_cnt
        {
            get { return _con_cnt; }
            set
            {
                _con_cnt = value;
                int tempcnt = 0;
                // For example, "12" gives a ConnectCount of 12, while "12.5" fails integer parsing
                // and gives 0.
                int.TryParse(_con_cnt, out tempcnt);
                ConnectCount = tempcnt;
                OnPropertyChanged("con_cnt");
            }
        }

        //즐겨찾기 Y, 한국서버일경우 2
        public string favoriteYN
        {
            get { return _favoriteYN; }
            set
            {
                _favoriteYN = value;
                OnPropertyChanged("favoriteYN");
            }
        }

        public long PingSpeed
        {
            // PingSpeed carries no JsonIgnore, so Newtonsoft.Json includes it when serializing,
            // yet SetValues never copies it.
            get { return _PingSpeed; }
            set
            {
                _PingSpeed = value;
                OnPropertyChanged("PingSpeed");
            }
        }


        //문자열을 int형으로 변경해줌.
        public int ConnectLimitCount
        {
            get { return _ConnectLimitCount; }
            set
            {
                _ConnectLimitCount = value;
                // ConnectCount * 100 is evaluated before the integer division. With a limit of 30
                // and a count of 7, the result is 100 - 700/30 = 100 - 23 = 77. A count above the
                // limit gives a negative value: limit 10 and count 15 give -50. A limit of 0 or
                // less gives 0 without dividing.
                ProgressValue = _ConnectLimitCount > 0 ? 100 - (ConnectCount * 100 / _ConnectLimitCount) : 0;
                OnPropertyChanged("ConnectLimitCount");
            }
        }

        //문자열을 int형으로 변경해줌.
        public int ConnectCount
        {
            get { return _ConnectCount; }
            set
            {
                _ConnectCount = value;
                // This uses the same formula as ConnectLimitCount and reads the other field's
                // current value. Whichever of the two counts is set last therefore decides
                // ProgressValue.
                ProgressValue = _ConnectLimitCount > 0 ? 100 - (_ConnectCount * 100 / _ConnectLimitCount) : 0;
                OnPropertyChanged("ConnectCount");
            }
        }


        public int ProgressValue
        {
            // The setter is public, but a value assigned here is overwritten the next time either
            // count changes.
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        #region private 필드 변수

        //서버에서 넘겨주는 값들
        private string _server_idx = "";
        private string _server_name = "";

        private string _server_ip = "";
        private string _server_type = "";
        private string _server_domain = "";
        private string _server_port = "";
        private string _server_key = "";
        private string _server_keyfile = "";
        private string _connect_limit = "";
        private string _publickey = "";
        private string _use_is = "";
        private string _country_code = "";
        private string _aos_use_is = "";
        private string _ios_use_is = "";
        private string _pc_use_is = "";
        private string _mac_use_is = "";
        private string _tv_use_is = "";
        private string _con_cnt = "0";
        /// <summary>
        /// con_cnt starts as "0", which matches the initial ConnectCount of 0 even though the
        /// con_cnt setter has not yet run.
        /// </summary>
        private string _favoriteYN = "2";

        /// <summary>
        ///  !!!중요 !!!- 새로운 변수를 추가하면 밑의 SetValue 함수 마지막에 있는 set에도 처리해줘야 함.
        /// </summary>

        private long _PingSpeed = 0;
        //App에서 셋팅해줌
        [JsonIgnore]
        private bool _IsConnect = false;

        //UI 출력을 위해 app에서 셋팅해줌.
        [JsonIgnore]
        private bool _IsVisible = false;

        /// <summary>
        /// Both count fields start at 0, so ProgressValue stays 0 until a positive limit arrives.
        /// </summary>
        [JsonIgnore]
        private int _ConnectLimitCount = 0;

        //UI 출력을 위해 app에서 셋팅해줌.
        [JsonIgnore]
        private int _ConnectCount = 0 ;

        private int _ProgressValue = 0;

        //서버 타입 갯수
        [JsonIgnore]
        private int _ServerDataCnt = 0;


        #endregion

        /// <summary>
        /// Copies the server-supplied fields from another instance. PingSpeed, IsConnect, IsVisible
        /// and ServerDataCnt keep their current values. Each assignment raises its own change
        /// notification. ProgressValue follows both connect_limit and con_cnt.
        /// </summary>
        public void SetValues(ServerData InitserverData)
        {
            // InitserverData must not be null, or its first member access throws. connect_limit is
            // assigned before con_cnt. ProgressValue is first computed from the new limit and the
            // old count, then again from both new values, and the second result stays.
            this.aos_use_is = InitserverData.aos_use_is;
            this.connect_limit = InitserverData.connect_limit;
            this.con_cnt = InitserverData.con_cnt;
            this.country_code = InitserverData.country_code;
            this.favoriteYN = InitserverData.favoriteYN;
            this.ios_use_is = InitserverData.ios_use_is;
            this.mac_use_is = InitserverData.mac_use_is;
            this.pc_use_is = InitserverData.pc_use_is;
            this.publickey = InitserverData.publickey;
            this.server_domain = InitserverData.server_domain;
            this.server_idx = InitserverData.server_idx;
            this.server_ip = InitserverData.server_ip;
            this.server_key = InitserverData.server_key;
            this.server_keyfile = InitserverData.server_keyfile;
            this.server_name = InitserverData.server_name;
            this.server_port = InitserverData.server_port;
            this.server_type = InitserverData.server_type;
            this.tv_use_is = InitserverData.tv_use_is;
            this.use_is = InitserverData.use_is;
        }
    }
}
