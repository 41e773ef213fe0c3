/*
 * Draws a three-quarter arc in the inherited foreground color and spins it by animating a rotation
 * held in RenderTransform. Setting IsRunning to true starts a one-second 0–360° animation that
 * repeats forever, and setting it to false removes that animation; the drawing itself stays the
 * same while it spins.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 加载圈：一段圆弧，IsRunning 为 true 时转动，颜色随所在控件的前景色
    /// </summary>
    public class LoadingCircle : FrameworkElement
    {
        public static readonly DependencyProperty IsRunningProperty = DependencyProperty.Register(
            nameof(IsRunning), typeof(bool), typeof(LoadingCircle), new PropertyMetadata(false, OnIsRunningChanged));

        /// <summary>
        /// This one transform is kept for the element's lifetime, so starting and stopping always
        /// act on the same rotation.
        /// </summary>
        private readonly RotateTransform rotation = new RotateTransform();

        public LoadingCircle()
        {
            RenderTransform = rotation;
            // Makes the rotation turn about the center instead of the top-left corner.
            RenderTransformOrigin = new Point(0.5, 0.5);
        }

        /// <summary>
        /// 是否在转动
        /// </summary>
        public bool IsRunning
        {
            get { return (bool) GetValue(IsRunningProperty); }
            set { SetValue(IsRunningProperty, value); }
        }

        private static void OnIsRunningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var circle = (LoadingCircle) d;
            var spin = (bool) e.NewValue
                ? new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever }
                : null;
            // Passing null removes the animation, so the angle falls back to its base value of 0.
            circle.rotation.BeginAnimation(RotateTransform.AngleProperty, spin);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Always asks for 16×16 whatever space is offered; drawing works from RenderSize, so
            // the arc scales if the element ends up a different size.
            return new Size(16, 16);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The stroke is an eighth of the shorter side and at least 1: a 16×16 circle gets
            // thickness 2 and radii of 6.
            var thickness = Math.Max(1, Math.Min(RenderSize.Width, RenderSize.Height) / 8);
            var radiusX = Math.Max(0, RenderSize.Width / 2 - thickness);
            var radiusY = Math.Max(0, RenderSize.Height / 2 - thickness);
            var center = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
            // 四分之三圆弧
            var figure = new PathFigure { StartPoint = new Point(center.X, center.Y - radiusY) };
            // Sweeps clockwise from the top point through the right and bottom to the left point;
            // the large-arc flag selects the 270° way round.
            figure.Segments.Add(new ArcSegment(new Point(center.X - radiusX, center.Y), new Size(radiusX, radiusY), 0, true, SweepDirection.Clockwise, true));
            var arc = new PathGeometry(new[] {figure});
            drawingContext.DrawGeometry(null, new Pen(TextElement.GetForeground(this), thickness), arc);
        }
    }
}
