/*
 * Extends RepData with three connection outcome flags, all false by default.
 */
namespace MelneTra.Model
{
    public class RepDataForVPN : RepData
    {
        public bool IsConnectExcept { get; set; } = false;
        public bool IsTimeout { get; set; } = false;
        public bool IsConnect { get; set; } = false;
    }
}
