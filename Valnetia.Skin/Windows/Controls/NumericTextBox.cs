/*
 * Lets into the box only text that could still become a number. Typed and pasted text are both
 * checked by building the text the edit would produce and matching it against a prefix pattern.
 * The space key is blocked separately.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 只能输入数字（可带负号与小数点）的文本框
    /// </summary>
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Matches partial numbers such as "", "-", "1.", ".5" or "-3.14", and rejects a second
        /// point, a minus after the start, or an exponent.
        /// </summary>
        private static readonly Regex NumberPrefix = new Regex(@"^-?\d*\.?\d*$");

        public NumericTextBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !Accepts(e.Text);
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // 空格不经过 TextInput，单独挡住
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            var text = e.DataObject.GetData(DataFormats.UnicodeText) as string;
            if (text == null || !Accepts(text))
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// 以输入替换当前选中部分后，文本仍是数字的开头部分才接受
        /// </summary>
        private bool Accepts(string input)
        {
            // The input replaces the current selection: text "12" with the "2" selected and input
            // "5" gives "15", which is then matched.
            var result = (Text ?? string.Empty).Remove(SelectionStart, SelectionLength).Insert(SelectionStart, input);
            return NumberPrefix.IsMatch(result);
        }
    }
}
