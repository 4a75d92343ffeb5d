namespace MelneTra.Model
{
    /// <summary>
    /// GetSettingInfo 호출 결과로 사용됨
    /// </summary>
    public class RepDataForDevice : RepData
    {
        /// <summary>
        /// Kept as the raw string from the server; it is not parsed here.
        /// </summary>
        public string MaxDeviceCount { get; set; } = "";
    }
}
