/*
 * Gives code in the track window a way to show and hide the busy mask on the host named
 * TrackBusyIndicator. Callers no longer pass that host name on every call.
 */
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// 溯源窗口（TrackMain）的忙碌遮罩 TrackBusyIndicator
    /// </summary>
    public static class TrackBusyIndicator
    {
        private const string HostName = "TrackBusyIndicator";

        /// <summary>
        /// 显示忙碌遮罩，message 为空时显示“加载中...”
        /// </summary>
        public static void Show(string message = null)
        {
            BusyIndicator.Show(HostName, message);
        }

        /// <summary>
        /// 取下忙碌遮罩
        /// </summary>
        public static void Hide()
        {
            BusyIndicator.Hide(HostName);
        }
    }
}
