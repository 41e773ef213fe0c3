/*
 * Shows a bordered control whose background switches between two brushes as its inner toggle is
 * checked or unchecked. Its register button is forwarded as the control's own OnRegStaffClick
 * event.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Valnetia.Pages.MyApp.Attendance
{
    /// <summary>
    /// RegisterStaffBorder.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterStaffBorder
    {
        /// <summary>
        /// Each instance parses both brushes once from hex strings at construction. The checked
        /// state uses this brush and the unchecked state uses the next one.
        /// </summary>
        private SolidColorBrush trueColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2C5BF5"));
        private SolidColorBrush falseColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#DCDFE6"));

        public event Action<object, RoutedEventArgs> OnRegStaffClick;

        public RegisterStaffBorder()
        {
            InitializeComponent();
        }

        private void BtnDateRegInfo_OnChecked(object sender, RoutedEventArgs e)
        {
            this.Background = trueColorBrush;
        }

        private void BtnDateRegInfo_OnUnchecked(object sender, RoutedEventArgs e)
        {
            this.Background = falseColorBrush;
        }

        private void BtnRegister_OnClick(object sender, RoutedEventArgs e)
        {
            // The event is re-raised with this control as the sender instead of the inner button.
            // With no subscribers nothing happens.
            this.OnRegStaffClick?.Invoke(this, e);
        }
    }
}
