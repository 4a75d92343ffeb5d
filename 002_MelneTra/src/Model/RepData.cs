namespace MelneTra.Model
{
    /// <summary>
    /// Common result wrapper for server calls. Result starts as null rather than empty, so an unset
    /// result can be told apart.
    /// </summary>
    public class RepData
    {
        public string Result { get; set; } = null;
        public string Msg { get; set; } = string.Empty;

        public bool IsLogout { get; set; }  = false;        //로그아웃 하기 위해 필요

        public bool IsExcept { get; set; } = false; //네트워크 exception 여부

        public bool Abort { get; set; } = false;  //abort 되었는지 

        public object Data { get; set; }  = null;
    }
}
