/*
 * Border-based dialog that builds its XAML content and closes by having TrackDialogHost hide it.
 */
using System.Windows.Controls;

namespace Valnetia.Pages.MyApp.Track {
    /// <summary>
    /// 任务打印模板详情对话框
    /// </summary>
    public partial class TrackTemplateInfoDialog : Border {

        public TrackTemplateInfoDialog() {
            // Loads the XAML markup, which creates the named elements and hooks up the close
            // handler.
            this.InitializeComponent();
        }

        private void BtnClose_OnClick(object sender, System.Windows.RoutedEventArgs e) {
            TrackDialogHost.Hide();
        }

    }
}
