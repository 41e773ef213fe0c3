/*
 * Keeps a nullable double Value and the box text in step both ways. Each text change is parsed
 * into Value, and each Value change writes the text unless the text already parses to that value,
 * so the two handlers don't keep rewriting each other. The Up/Down keys, and the mouse wheel only
 * while the box has focus, add or subtract 1 by setting Value.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 数值输入框：Value 与文本同步（空文本为 null），上下方向键或滚轮加减 1
    /// </summary>
    public class NumericUpDown : NumericTextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double?), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        /// <summary>
        /// 数值
        /// </summary>
        public double? Value
        {
            get { return (double?) GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (NumericUpDown) d;
            var value = (double?) e.NewValue;
            // 文本已表示该值（如正在输入的“1.”）时不改写
            if (upDown.Parse() != value)
            {
                upDown.Text = value?.ToString(CultureInfo.InvariantCulture);
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            var value = Parse();
            // Text that is not empty but can't be parsed, such as "-" or ".", leaves Value
            // unchanged; only empty text clears Value to null.
            if (value != Value && (value != null || string.IsNullOrEmpty(Text)))
            {
                Value = value;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Step(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsKeyboardFocusWithin)
            {
                Step(e.Delta > 0 ? 1 : -1);
                e.Handled = true;
            }
            base.OnMouseWheel(e);
        }

        private void Step(int delta)
        {
            // An empty box counts as 0, so Up gives 1; the new Value reaches Text through
            // OnValueChanged.
            Value = (Value ?? 0) + delta;
            CaretIndex = (Text ?? string.Empty).Length;
        }

        private double? Parse()
        {
            double value;
            // Invariant culture keeps "." as the decimal point, matching what the input filter
            // allows.
            return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (double?) null;
        }
    }
}
