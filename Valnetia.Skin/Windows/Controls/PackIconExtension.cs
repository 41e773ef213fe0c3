/*
 * Markup extension that turns a Kind into a PackIcon; each ProvideValue call returns a new
 * instance, so every use in XAML gets its own element.
 */
using System;
using System.Windows.Markup;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 在 XAML 属性中直接给出图标：{controls:PackIcon Kind=Close}
    /// </summary>
    [MarkupExtensionReturnType(typeof(PackIcon))]
    public class PackIconExtension : MarkupExtension
    {
        /// <summary>
        /// 图标种类
        /// </summary>
        public PackIconKind Kind { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new PackIcon { Kind = Kind };
        }
    }
}
