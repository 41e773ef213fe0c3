/*
 * Multi-select drop-down built from a ToggleButton whose IsChecked is bound two-way to a Popup
 * holding a multi-selection ListBox. Two selections are kept in step: the ListBox's own selection
 * and the public selectedItems collection. Changes made in the list flow through
 * List_SelectionChanged into selectedItems. SelectedItems_CollectionChanged then diffs
 * selectedItems against the lastSelected snapshot, mirrors changes made by code back into the
 * list, refreshes the summary text and raises one event per item. The fromList flag records which
 * direction a change came from, so the mirroring does not feed back on itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Valnetia.Skin.Windows.Attach;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 多选下拉框：点开后在列表中点选多项，按钮上显示已选项；
    /// SelectedItems 中每增减一项（无论点选还是代码增删）都触发一次 ItemSelectionChanged
    /// </summary>
    public class CheckDropDown : UserControl
    {
        /// <summary>
        /// 下拉列表打开时触发
        /// </summary>
        public static readonly RoutedEvent OpenedEvent = EventManager.RegisterRoutedEvent(
            "Opened", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(CheckDropDown));

        /// <summary>
        /// 一项被选中或取消选中时触发
        /// </summary>
        public static readonly RoutedEvent ItemSelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "ItemSelectionChanged", RoutingStrategy.Direct, typeof(ItemSelectionChangedEventHandler), typeof(CheckDropDown));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CheckDropDown));

        /// <summary>
        /// Changing DisplayMemberPath redraws the summary, because DisplayText reads it for every
        /// selected item.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
            nameof(DisplayMemberPath), typeof(string), typeof(CheckDropDown), new PropertyMetadata(null, (d, e) => ((CheckDropDown) d).ShowSelection()));

        private readonly ToggleButton toggle = new ToggleButton { HorizontalContentAlignment = HorizontalAlignment.Left };
        private readonly TextBlock summary = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis };
        private readonly ListBox list = new ListBox { SelectionMode = SelectionMode.Multiple, MaxHeight = 300 };
        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };
        /// <summary>
        /// Backing store behind SelectedItems; callers may edit it directly and the list selection
        /// follows.
        /// </summary>
        private readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();
        /// <summary>
        /// Snapshot of selectedItems after the last change. Diffing against it yields the exact
        /// items added or removed, which a Reset raised by Clear does not report.
        /// </summary>
        private List<object> lastSelected = new List<object>();
        /// <summary>
        /// True only while list changes are being copied in, so SelectedItems_CollectionChanged
        /// does not write them back into the list.
        /// </summary>
        private bool fromList;

        public CheckDropDown()
        {
            toggle.Content = summary;
            // Binding the list to this control's own properties means setting ItemsSource on the
            // control fills the list.
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { Source = this });
            list.SetBinding(ItemsControl.DisplayMemberPathProperty, new Binding(nameof(DisplayMemberPath)) { Source = this });
            list.SelectionChanged += List_SelectionChanged;

            popup.PlacementTarget = toggle;
            popup.Child = list;
            // With StaysOpen false, a click outside closes the popup, and the two-way binding then
            // unchecks the toggle as well.
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = toggle, Mode = BindingMode.TwoWay });
            popup.Opened += (sender, e) =>
            {
                // 打开时按钮不接收点击，点按钮即由弹出层关闭，不会又被按钮打开
                toggle.IsHitTestVisible = false;
                // Makes the drop-down list at least as wide as the control.
                list.MinWidth = ActualWidth;
                RaiseEvent(new RoutedEventArgs(OpenedEvent, this));
            };
            popup.Closed += (sender, e) => toggle.IsHitTestVisible = true;

            selectedItems.CollectionChanged += SelectedItems_CollectionChanged;

            var root = new Grid();
            root.Children.Add(toggle);
            root.Children.Add(popup);
            Content = root;
        }

        public event RoutedEventHandler Opened
        {
            add { AddHandler(OpenedEvent, value); }
            remove { RemoveHandler(OpenedEvent, value); }
        }

        public event ItemSelectionChangedEventHandler ItemSelectionChanged
        {
            add { AddHandler(ItemSelectionChangedEvent, value); }
            remove { RemoveHandler(ItemSelectionChangedEvent, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable) GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string DisplayMemberPath
        {
            get { return (string) GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// 已选中的项
        /// </summary>
        public IList SelectedItems
        {
            get { return selectedItems; }
        }

        /// <summary>
        /// 是否正在加载下拉数据
        /// </summary>
        public bool IsLoading
        {
            get { return DropDownAttach.GetIsLoading(this); }
            set { DropDownAttach.SetIsLoading(this, value); }
        }

        private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 列表的选择变化不再向外冒泡，以免被外层的 SelectionChanged 处理
            e.Handled = true;
            fromList = true;
            foreach (var item in e.RemovedItems)
            {
                selectedItems.Remove(item);
            }
            foreach (var item in e.AddedItems)
            {
                // The Contains check keeps each item in selectedItems at most once.
                if (!selectedItems.Contains(item))
                {
                    selectedItems.Add(item);
                }
            }
            fromList = false;
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For example, if lastSelected is [A, B] and selectedItems becomes [B, C], then
            // removed is [A] and added is [C].
            var removed = lastSelected.Where(item => !selectedItems.Contains(item)).ToList();
            var added = selectedItems.Where(item => !lastSelected.Contains(item)).ToList();
            lastSelected = selectedItems.ToList();

            if (!fromList)
            {
                foreach (var item in removed)
                {
                    list.SelectedItems.Remove(item);
                }
                // Selecting in list.SelectedItems here raises List_SelectionChanged in turn. Its
                // Contains check, and Remove of items already gone, leave selectedItems unchanged.
                // Items missing from list.Items stay in SelectedItems but are not selected in the
                // list.
                foreach (var item in added.Where(item => list.Items.Contains(item)))
                {
                    list.SelectedItems.Add(item);
                }
            }

            ShowSelection();
            // Removals are reported before additions, one event per item.
            foreach (var item in removed)
            {
                RaiseEvent(new ItemSelectionChangedEventArgs(ItemSelectionChangedEvent, this, item, false));
            }
            foreach (var item in added)
            {
                RaiseEvent(new ItemSelectionChangedEventArgs(ItemSelectionChangedEvent, this, item, true));
            }
        }

        private void ShowSelection()
        {
            summary.Text = string.Join(", ", selectedItems.Select(DisplayText));
        }

        private string DisplayText(object item)
        {
            if (item == null || string.IsNullOrEmpty(DisplayMemberPath))
            {
                // Convert.ToString gives an empty string for null and calls ToString otherwise.
                return System.Convert.ToString(item);
            }
            // DisplayMemberPath is resolved as one public property name; a dotted path finds no
            // property, and the item itself is then shown.
            var property = item.GetType().GetProperty(DisplayMemberPath);
            return System.Convert.ToString(property != null ? property.GetValue(item, null) : item);
        }
    }
}
