/*
 * Defines the handler type and arguments for a routed event that reports one item changing
 * selection: the args carry the item and its new state, and only the internal constructor sets
 * them.
 */
using System;
using System.Windows;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 下拉框中一项被选中或取消选中
    /// </summary>
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    /// <summary>
    /// 选中变化的参数：变化的项及其现在是否选中
    /// </summary>
    public class ItemSelectionChangedEventArgs : RoutedEventArgs
    {
        internal ItemSelectionChangedEventArgs(RoutedEvent routedEvent, object source, object item, bool isSelected)
            : base(routedEvent, source)
        {
            Item = item;
            IsSelected = isSelected;
        }

        /// <summary>
        /// 变化的项
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// 该项现在是否选中
        /// </summary>
        public bool IsSelected { get; private set; }

        /// <summary>
        /// Calls the handler through its typed delegate; a handler of any other delegate type fails
        /// here with InvalidCastException.
        /// </summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((ItemSelectionChangedEventHandler) genericHandler)(genericTarget, this);
        }
    }
}
