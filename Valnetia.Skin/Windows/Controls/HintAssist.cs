/*
 * Attached Hint property whose change callback passes every new value, including null, to
 * PlaceholderAdorner.SetText, so the hint is shown the same way as other placeholders.
 */
using System.Windows;
using Valnetia.Skin.Windows.Attach;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 输入提示的附加属性
    /// </summary>
    public static class HintAssist
    {
        /// <summary>
        /// 为空时显示的提示文字（用于 TextBox、ComboBox），与 TextAttach.Placeholder 显示方式相同
        /// </summary>
        public static readonly DependencyProperty HintProperty = DependencyProperty.RegisterAttached(
            "Hint", typeof(string), typeof(HintAssist),
            new PropertyMetadata(null, (d, e) => PlaceholderAdorner.SetText(d, (string) e.NewValue)));

        /// <summary>
        /// XAML needs this Get/Set pair to use Hint as an attached property.
        /// </summary>
        public static string GetHint(DependencyObject element)
        {
            return (string) element.GetValue(HintProperty);
        }

        /// <summary>
        /// The callback runs only when the value actually changes, so setting the same text twice
        /// does not call SetText again.
        /// </summary>
        public static void SetHint(DependencyObject element, string value)
        {
            element.SetValue(HintProperty, value);
        }
    }
}
