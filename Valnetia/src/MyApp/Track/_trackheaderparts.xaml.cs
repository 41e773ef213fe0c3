/*
 * Fills the header's view model with the session's username and avatar once the control loads.
 */
using SeldaTro.Support;
using Valnetia.ViewModels.MyApp.Track;
using System.Windows;

namespace Valnetia.Pages.MyApp.Track
{
    /// <summary>
    /// TrackHeaderParts.xaml 的交互逻辑
    /// </summary>
    public partial class TrackHeaderParts
    {
        public TrackHeaderParts()
        {
            InitializeComponent();
        }

        private void TrackHeaderParts_OnLoaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be this view model when Loaded fires, or the cast gives
            // null and the next line throws.
            TrackHeaderPartViewModel trackHeaderPartViewModel = this.DataContext as TrackHeaderPartViewModel;
            trackHeaderPartViewModel.Username = LocalSession.Username;
            trackHeaderPartViewModel.Avatar = LocalSession.Avatar;
        }
    }
}
