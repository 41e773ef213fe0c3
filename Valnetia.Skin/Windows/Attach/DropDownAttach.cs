/*
 * Attached property that shows the wait cursor on an element while its drop-down data is loading.
 */
using System.Windows;
using System.Windows.Input;

namespace Valnetia.Skin.Windows.Attach
{
    /// <summary>
    /// 下拉框的附加属性
    /// </summary>
    public static class DropDownAttach
    {
        /// <summary>
        /// 是否正在加载下拉数据：加载时鼠标显示为等待
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.RegisterAttached(
            "IsLoading", typeof(bool), typeof(DropDownAttach), new PropertyMetadata(false, OnIsLoadingChanged));

        /// <summary>
        /// The Get and Set pair lets the property be set from XAML with attached syntax.
        /// </summary>
        public static bool GetIsLoading(DependencyObject element)
        {
            return (bool) element.GetValue(IsLoadingProperty);
        }

        public static void SetIsLoading(DependencyObject element, bool value)
        {
            element.SetValue(IsLoadingProperty, value);
        }

        private static void OnIsLoadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Elements that are not FrameworkElement are ignored, since only FrameworkElement has
            // a Cursor.
            var element = d as FrameworkElement;
            if (element != null)
            {
                // Setting false clears the local cursor to null, which also removes any cursor set
                // on the element before loading began.
                element.Cursor = (bool) e.NewValue ? Cursors.Wait : null;
            }
        }
    }
}
