namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 由 PageFrame 载入的页面：在导航的各个时刻被通知，并收到导航参数
    /// </summary>
    public interface IPage
    {
        /// <summary>
        /// 页面已被载入为当前页
        /// </summary>
        void OnNavigatedTo(NavigationEventArgs e);

        /// <summary>
        /// 将要离开本页，可置 e.Cancel 取消
        /// </summary>
        void OnNavigatingFrom(NavigatingCancelEventArgs e);

        /// <summary>
        /// 已离开本页
        /// </summary>
        void OnNavigatedFrom(NavigationEventArgs e);

        /// <summary>
        /// 导航到本页中的片段（地址中 # 之后）
        /// </summary>
        void OnFragmentNavigation(FragmentNavigationEventArgs e);

        /// <summary>
        /// 再次导航到当前页（页面不重新载入，只带来新的参数）
        /// </summary>
        void OnSelfNavigated(NavigationEventArgs e);
    }
}
