/*
 * ComboBox that takes CheckDropDown's Opened and ItemSelectionChanged routed events through
 * AddOwner, so one handler signature serves both controls. It raises Opened after the base
 * drop-down opening and one ItemSelectionChanged after each base selection change.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Valnetia.Skin.Windows.Attach;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 单选下拉框：打开时触发 Opened，选中项变化时触发 ItemSelectionChanged（Item 为新选中的项，清空选择时为 null）
    /// </summary>
    public class DropDownBox : ComboBox
    {
        /// <summary>
        /// AddOwner reuses the same RoutedEvent identity rather than registering a new event.
        /// </summary>
        public static readonly RoutedEvent OpenedEvent = CheckDropDown.OpenedEvent.AddOwner(typeof(DropDownBox));

        public static readonly RoutedEvent ItemSelectionChangedEvent = CheckDropDown.ItemSelectionChangedEvent.AddOwner(typeof(DropDownBox));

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

        /// <summary>
        /// 是否正在加载下拉数据
        /// </summary>
        public bool IsLoading
        {
            get { return DropDownAttach.GetIsLoading(this); }
            set { DropDownAttach.SetIsLoading(this, value); }
        }

        /// <summary>
        /// 已选中的项（至多一项）
        /// </summary>
        public IList SelectedItems
        {
            // Builds a new array on every read, so changing the returned list does not change the
            // selection.
            get { return SelectedItem == null ? new object[0] : new[] {SelectedItem}; }
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            RaiseEvent(new RoutedEventArgs(OpenedEvent, this));
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Unlike CheckDropDown, the old item's deselection is not reported separately: the
            // event carries the new item, with false only when the selection became null.
            RaiseEvent(new ItemSelectionChangedEventArgs(ItemSelectionChangedEvent, this, SelectedItem, SelectedItem != null));
        }
    }
}
