/*
 * Draws a small vector icon chosen by Kind. The path data is stored in a 24 by 24 grid and scaled
 * to the element's rendered size. The fill is the inherited TextElement foreground, so the icon
 * takes the text color of an enclosing control such as a button.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Valnetia.Skin
{
    /// <summary>
    /// 图标：按 Kind 画出简单的矢量图形，颜色随所在控件的前景色，默认 16×16
    /// </summary>
    public class PackIcon : FrameworkElement
    {
        /// <summary>
        /// 各图标在 24×24 方格中的图形
        /// </summary>
        private static readonly Dictionary<PackIconKind, Geometry> Shapes = new Dictionary<PackIconKind, Geometry>
        {
            {PackIconKind.Plus, Shape("M11,5 H13 V11 H19 V13 H13 V19 H11 V13 H5 V11 H11 Z")},
            {PackIconKind.Minus, Shape("M5,11 H19 V13 H5 Z")},
            {PackIconKind.Close, Shape("M6.4,5 L12,10.6 L17.6,5 L19,6.4 L13.4,12 L19,17.6 L17.6,19 L12,13.4 L6.4,19 L5,17.6 L10.6,12 L5,6.4 Z")}
        };

        private static Geometry Shape(string path)
        {
            var geometry = Geometry.Parse(path);
            // Frozen geometries can be shared by every icon instance and used across threads.
            geometry.Freeze();
            return geometry;
        }

        /// <summary>
        /// AffectsRender makes a change of Kind redraw the icon without a new layout pass.
        /// </summary>
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
            new FrameworkPropertyMetadata(PackIconKind.Plus, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 图标种类
        /// </summary>
        public PackIconKind Kind
        {
            get { return (PackIconKind) GetValue(KindProperty); }
            set { SetValue(KindProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Always asks for 16 by 16, whatever space is offered; an explicit Width or Height
            // still overrides this in layout.
            return new Size(16, 16);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Maps the 24-unit grid onto the rendered size. At 16 by 16 the scale is 16/24, so the
            // grid center 12 lands at 8.
            drawingContext.PushTransform(new ScaleTransform(RenderSize.Width / 24, RenderSize.Height / 24));
            // A Kind value with no entry in Shapes makes this lookup throw.
            drawingContext.DrawGeometry(TextElement.GetForeground(this), null, Shapes[Kind]);
            drawingContext.Pop();
        }
    }
}
