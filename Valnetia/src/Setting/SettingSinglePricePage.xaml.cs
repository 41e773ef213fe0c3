/*
 * Hosts two child pages, a fixed-price page and a rank-price page, in the PageContent area and
 * switches between them with radio buttons. Each child is created the first time it is shown and
 * then cached, so switching back returns the same instance with its state intact.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaTro.Support;

namespace Valnetia.Pages.Setting
{
    /// <summary>
    /// SettingSinglePricePage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingSinglePricePage
    {
        private SettingSinglePriceFixPage _settingSinglePriceFixPage;
        private SettingSinglePriceRankPage _settingSinglePriceRankPage;

        /// <summary>
        /// Loaded can fire more than once. This flag lets only the first load pick the default
        /// page, so a later load does not override the user's choice.
        /// </summary>
        private bool firstRendered = false;

        public SettingSinglePricePage()
        {
            InitializeComponent();
        }

        private void RbtnFixPage_OnClick(object sender, RoutedEventArgs e)
        {
            this.GoFixPage();
        }

        private void RbtnRankPage_OnClick(object sender, RoutedEventArgs e)
        {
            this.GoRankPage();
        }

        private void SettingSinglePricePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!this.firstRendered)
            {
                this.firstRendered = true;
                // Setting IsChecked in code does not raise the button's Click event. That is why
                // GoFixPage is called directly to make the shown content match the checked radio
                // button.
                this.RioBtnFixSinglePrice.IsChecked = true;
                this.GoFixPage();
            }
        }

        public void GoFixPage()
        {
            // Created lazily. Later calls reuse the same instance.
            if (this._settingSinglePriceFixPage == null)
            {
                this._settingSinglePriceFixPage = new SettingSinglePriceFixPage();
            }
            this.PageContent.Content = this._settingSinglePriceFixPage;
        }

        public void GoRankPage()
        {
            if (this._settingSinglePriceRankPage == null)
            {
                this._settingSinglePriceRankPage = new SettingSinglePriceRankPage();
            }
            this.PageContent.Content = this._settingSinglePriceRankPage;
        }
    }
}
