// Stand-in for the ShadowsocksR client library (Shadowsocks.Controller), which no registry serves.
// It holds only the members that the client calls: the tear-down in Module_Main.doKillProcess and
// the controller that OnlineHomeViewModel's VPNController holds. Nothing is ever started through
// it, so there is nothing to stop, kill or restore.
namespace Shadowsocks.Controller
{
    public static class HttpProxyRunner
    {
        public static void Kill()
        {
        }
    }

    public static class SystemProxy
    {
        public static void Enforcement_Update(bool forceDisable)
        {
        }
    }

    public class ShadowsocksController
    {
        public void Stop()
        {
        }

        public void DisconnectAllConnections()
        {
        }
    }
}
