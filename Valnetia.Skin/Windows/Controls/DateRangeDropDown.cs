/*
 * Date-range picker made of a ToggleButton bound two-way to a Popup that holds two Calendars and a
 * confirm button. Each time the popup opens, the current StartDateTime and EndDateTime are loaded
 * into the calendars. Confirm_Click reads the calendars back, puts the two dates in order,
 * stretches the end to the last second of its day and writes both properties. It then closes the
 * popup and raises SelectedRangeDate. Either property re-renders the button text through ShowRange
 * whenever it changes, whether set by code, by binding or by Confirm_Click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 日期范围下拉框：按钮上显示“开始 ~ 结束”，点开后在两个日历中选开始、结束日期，
    /// 按“确定”后更新 StartDateTime / EndDateTime 并触发 SelectedRangeDate（代码赋值不触发）
    /// </summary>
    public class DateRangeDropDown : UserControl
    {
        public static readonly RoutedEvent SelectedRangeDateEvent = EventManager.RegisterRoutedEvent(
            "SelectedRangeDate", RoutingStrategy.Direct, typeof(DateRangeChangeEventHandler), typeof(DateRangeDropDown));

        /// <summary>
        /// Binds two-way by default, so a binding written without a Mode receives the values chosen
        /// through Confirm_Click.
        /// </summary>
        public static readonly DependencyProperty StartDateTimeProperty = DependencyProperty.Register(
            nameof(StartDateTime), typeof(DateTime?), typeof(DateRangeDropDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateRangeDropDown) d).ShowRange()));

        public static readonly DependencyProperty EndDateTimeProperty = DependencyProperty.Register(
            nameof(EndDateTime), typeof(DateTime?), typeof(DateRangeDropDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateRangeDropDown) d).ShowRange()));

        private readonly ToggleButton toggle = new ToggleButton { HorizontalContentAlignment = HorizontalAlignment.Left };
        private readonly TextBlock rangeText = new TextBlock();
        private readonly Calendar startCalendar = new Calendar();
        private readonly Calendar endCalendar = new Calendar();
        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };

        public DateRangeDropDown()
        {
            toggle.Content = rangeText;

            var confirm = new Button { Content = "确定", Width = 80, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
            confirm.Click += Confirm_Click;
            var calendars = new StackPanel { Orientation = Orientation.Horizontal };
            calendars.Children.Add(startCalendar);
            calendars.Children.Add(endCalendar);
            var panel = new StackPanel();
            panel.Children.Add(calendars);
            panel.Children.Add(confirm);
            // 日历点选后会占住鼠标，放开它，“确定”才能一次点中
            panel.PreviewMouseUp += (sender, e) =>
            {
                // Only a capture held by a calendar item is released; any other mouse capture is
                // left alone.
                if (Mouse.Captured is CalendarItem)
                {
                    Mouse.Capture(null);
                }
            };

            popup.PlacementTarget = toggle;
            popup.Child = new Border { Background = SystemColors.WindowBrush, BorderBrush = SystemColors.ActiveBorderBrush, BorderThickness = new Thickness(1), Child = panel };
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = toggle, Mode = BindingMode.TwoWay });
            popup.Opened += (sender, e) =>
            {
                toggle.IsHitTestVisible = false;
                // The calendars are reset from the properties on every open, so choices not
                // confirmed last time are dropped; DisplayDate shows the month of the value, or of
                // today when it is unset.
                startCalendar.SelectedDate = StartDateTime?.Date;
                startCalendar.DisplayDate = StartDateTime ?? DateTime.Today;
                endCalendar.SelectedDate = EndDateTime?.Date;
                endCalendar.DisplayDate = EndDateTime ?? DateTime.Today;
            };
            popup.Closed += (sender, e) => toggle.IsHitTestVisible = true;

            var root = new Grid();
            root.Children.Add(toggle);
            root.Children.Add(popup);
            Content = root;
            // Draws the initial text while both properties are still null.
            ShowRange();
        }

        /// <summary>
        /// 用户选定日期范围后触发
        /// </summary>
        public event DateRangeChangeEventHandler SelectedRangeDate
        {
            add { AddHandler(SelectedRangeDateEvent, value); }
            remove { RemoveHandler(SelectedRangeDateEvent, value); }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return (DateTime?) GetValue(StartDateTimeProperty); }
            set { SetValue(StartDateTimeProperty, value); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return (DateTime?) GetValue(EndDateTimeProperty); }
            set { SetValue(EndDateTimeProperty, value); }
        }

        /// <summary>
        /// 显示的开始日期（即 StartDateTime）
        /// </summary>
        public DateTime? StartSelectedDate
        {
            // Alias for StartDateTime; reading or writing it goes through the same dependency
            // property and its change callback.
            get { return StartDateTime; }
            set { StartDateTime = value; }
        }

        /// <summary>
        /// 显示的结束日期（即 EndDateTime）
        /// </summary>
        public DateTime? EndSelectedDate
        {
            get { return EndDateTime; }
            set { EndDateTime = value; }
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Each side falls back from the calendar selection to the property's date, then to
            // today for the start and to the start for the end. If only the start calendar has a
            // selection, the range is that single day.
            var start = startCalendar.SelectedDate ?? StartDateTime?.Date ?? DateTime.Today;
            var end = endCalendar.SelectedDate ?? EndDateTime?.Date ?? start;
            // A reversed pick is swapped; for example, start on the 10th and end on the 3rd gives
            // the 3rd to the 10th.
            if (end < start)
            {
                var earlier = end;
                end = start;
                start = earlier;
            }

            StartDateTime = start.Date;
            // Adding a day and subtracting one second turns midnight of the end day into 23:59:59
            // of that same day.
            EndDateTime = end.Date.AddDays(1).AddSeconds(-1);
            toggle.IsChecked = false;
            // Raised after both properties are set, so handlers read the new values, and raised
            // even when the range did not change.
            RaiseEvent(new DateRangeChangeEventArgs(SelectedRangeDateEvent, this, StartDateTime, EndDateTime));
        }

        private void ShowRange()
        {
            // A null value formats as empty text, so an unset side leaves only the "~" part.
            rangeText.Text = string.Format("{0:yyyy-MM-dd} ~ {1:yyyy-MM-dd}", StartDateTime, EndDateTime);
        }
    }
}
