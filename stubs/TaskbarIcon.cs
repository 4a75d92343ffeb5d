// Stand-in for Hardcodet.NotifyIcon.Wpf, which no registry serves. Its TaskbarIcon is served by the
// successor package H.NotifyIcon.Wpf, which does all the work; this class only keeps the name that
// the client's using lines ask for.
namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : H.NotifyIcon.TaskbarIcon
    {
    }
}
