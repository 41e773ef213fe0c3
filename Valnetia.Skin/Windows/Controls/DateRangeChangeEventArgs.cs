/*
 * Carries the start and end of a range chosen in DateRangeDropDown as routed event data, together
 * with the matching handler delegate.
 */
using System;
using System.Windows;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 选定了日期范围
    /// </summary>
    public delegate void DateRangeChangeEventHandler(object sender, DateRangeChangeEventArgs e);

    /// <summary>
    /// 日期范围变化的参数：新的开始时间（当天 0 点）与结束时间（当天 23:59:59）
    /// </summary>
    public class DateRangeChangeEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Internal, so only this assembly can create these arguments.
        /// </summary>
        internal DateRangeChangeEventArgs(RoutedEvent routedEvent, object source, DateTime? newStartDateTime, DateTime? newEndDateTime)
            : base(routedEvent, source)
        {
            NewStartDateTime = newStartDateTime;
            NewEndDateTime = newEndDateTime;
        }

        public DateTime? NewStartDateTime { get; private set; }

        public DateTime? NewEndDateTime { get; private set; }

        /// <summary>
        /// Overriding InvokeEventHandler makes WPF call the typed handler directly instead of
        /// through a dynamic invoke.
        /// </summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((DateRangeChangeEventHandler) genericHandler)(genericTarget, this);
        }
    }
}
