/*
 * Draws gray hint text inside a TextBox or ComboBox while it is empty. SetText keeps one adorner
 * per control in a private attached property and wires its events only the first time. Later calls
 * just replace the text. The adorner joins the control's adorner layer when the control loads and
 * leaves it on unload. Text, selection and visibility changes trigger a redraw, and OnRender
 * decides each time whether to draw.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace Valnetia.Skin.Windows.Attach
{
    /// <summary>
    /// 输入框、下拉框为空时在框内显示的灰色提示文字
    /// </summary>
    internal class PlaceholderAdorner : Adorner
    {
        private static readonly DependencyProperty AdornerProperty = DependencyProperty.RegisterAttached(
            "PlaceholderAdorner", typeof(PlaceholderAdorner), typeof(PlaceholderAdorner));

        private string text;

        /// <summary>
        /// Not hit-test visible, so clicks and focus go through to the control underneath.
        /// </summary>
        private PlaceholderAdorner(Control control) : base(control)
        {
            IsHitTestVisible = false;
        }

        /// <summary>
        /// 设置控件的提示文字（附加属性变化时调用）
        /// </summary>
        public static void SetText(DependencyObject d, string text)
        {
            var control = d as Control;
            if (control == null)
            {
                return;
            }

            var adorner = (PlaceholderAdorner) control.GetValue(AdornerProperty);
            if (adorner == null)
            {
                adorner = new PlaceholderAdorner(control);
                control.SetValue(AdornerProperty, adorner);
                // TextChanged bubbles, so an editable ComboBox's inner text box also triggers this
                // redraw.
                control.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((s, e) => adorner.InvalidateVisual()));
                control.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler((s, e) => adorner.InvalidateVisual()));
                control.IsVisibleChanged += (s, e) => adorner.InvalidateVisual();
                control.Loaded += (s, e) => adorner.Show();
                // Removing on unload keeps the adorner out of a layer that is no longer shown;
                // Loaded adds it back.
                control.Unloaded += (s, e) => (VisualTreeHelper.GetParent(adorner) as AdornerLayer)?.Remove(adorner);
                // Loaded has already fired for a control that is loaded, so the adorner is added
                // now.
                if (control.IsLoaded)
                {
                    adorner.Show();
                }
            }

            adorner.text = text;
            adorner.InvalidateVisual();
        }

        private void Show()
        {
            // Having a visual parent means the adorner is already in a layer, so repeated Loaded
            // events do not add it twice.
            if (VisualTreeHelper.GetParent(this) == null)
            {
                // When the control has no adorner layer above it, nothing is added and no hint
                // appears.
                AdornerLayer.GetAdornerLayer(AdornedElement)?.Add(this);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var control = (Control) AdornedElement;
            // Drawing stops when the text is null or empty, the control is hidden, or the control
            // has content. Clearing the text therefore hides the hint without removing the
            // adorner.
            if (string.IsNullOrEmpty(text) || !control.IsVisible || !IsEmpty(control))
            {
                return;
            }

            // Uses the control's own font so the hint lines up with typed text. It is limited to
            // one line and ends in an ellipsis when too long.
            var formatted = new FormattedText(text, CultureInfo.CurrentUICulture, control.FlowDirection,
                new Typeface(control.FontFamily, control.FontStyle, control.FontWeight, control.FontStretch),
                control.FontSize, Brushes.Gray, VisualTreeHelper.GetDpi(this).PixelsPerDip)
            {
                MaxLineCount = 1,
                Trimming = TextTrimming.CharacterEllipsis
            };
            // Example: border 1 and padding 2 give left 6; a 100-wide box then allows 88 for the
            // text, never less than 1.
            var left = control.BorderThickness.Left + control.Padding.Left + 3;
            formatted.MaxTextWidth = System.Math.Max(1, control.RenderSize.Width - left * 2);
            // The text is centered vertically in the control's height.
            drawingContext.DrawText(formatted, new Point(left, (control.RenderSize.Height - formatted.Height) / 2));
        }

        private static bool IsEmpty(Control control)
        {
            var textBox = control as TextBox;
            if (textBox != null)
            {
                return string.IsNullOrEmpty(textBox.Text);
            }
            var comboBox = control as ComboBox;
            // A ComboBox counts as empty only with no selected item and no text. Other Control
            // types never count as empty, so they never show a hint.
            return comboBox != null && comboBox.SelectedItem == null && string.IsNullOrEmpty(comboBox.Text);
        }
    }
}
