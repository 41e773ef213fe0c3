/*
 * Lets code in the track window show and hide dialogs on the host named TrackMainDialogHost. This
 * keeps them apart from the MainDialogHost that other dialogs close by name.
 */
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// 溯源窗口（TrackMain）的对话框宿主 TrackMainDialogHost
    /// </summary>
    public static class TrackDialogHost
    {
        private const string HostName = "TrackMainDialogHost";

        /// <summary>
        /// 在溯源窗口上显示对话框
        /// </summary>
        public static void Show(object content)
        {
            DialogHost.Show(HostName, content);
        }

        /// <summary>
        /// 关闭溯源窗口最上面的对话框
        /// </summary>
        public static void Hide()
        {
            DialogHost.Hide(HostName);
        }
    }
}
