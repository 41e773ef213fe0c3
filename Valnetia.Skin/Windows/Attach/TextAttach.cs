/*
 * Attached Placeholder text for TextBox and ComboBox. Every change of value is passed to
 * PlaceholderAdorner.SetText, which creates the adorner on the first non-default value.
 */
using System.Windows;

namespace Valnetia.Skin.Windows.Attach
{
    /// <summary>
    /// 文本类控件的附加属性
    /// </summary>
    public static class TextAttach
    {
        /// <summary>
        /// 为空时显示的提示文字（用于 TextBox、ComboBox）
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
            "Placeholder", typeof(string), typeof(TextAttach),
            new PropertyMetadata(null, (d, e) => PlaceholderAdorner.SetText(d, (string) e.NewValue)));

        public static string GetPlaceholder(DependencyObject element)
        {
            return (string) element.GetValue(PlaceholderProperty);
        }

        public static void SetPlaceholder(DependencyObject element, string value)
        {
            element.SetValue(PlaceholderProperty, value);
        }
    }
}
