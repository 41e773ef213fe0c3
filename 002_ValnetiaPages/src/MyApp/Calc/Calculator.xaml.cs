using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.MyApp.Calc
{
    /// <summary>
    /// 计算器：数字、加减乘除、等于、清除
    /// </summary>
    public partial class Calculator : Window
    {
        /// <summary>
        /// 运算符前面的数
        /// </summary>
        private decimal? stored;

        /// <summary>
        /// 待算的运算符
        /// </summary>
        private string pendingOperator;

        /// <summary>
        /// 下一次按数字时重新输入
        /// </summary>
        private bool newNumber = true;

        public Calculator()
        {
            InitializeComponent();
        }

        private void BtnDigit_OnClick(object sender, RoutedEventArgs e)
        {
            string digit = (string)((Button)sender).Content;
            if (newNumber)
            {
                TxtDisplay.Text = digit == "." ? "0." : digit == "00" ? "0" : digit;
                newNumber = false;
            }
            else if (digit != "." || !TxtDisplay.Text.Contains("."))
            {
                TxtDisplay.Text = TxtDisplay.Text == "0" && digit != "." ? digit.Substring(0, 1) : TxtDisplay.Text + digit;
            }
        }

        private void BtnOperator_OnClick(object sender, RoutedEventArgs e)
        {
            Calculate();
            pendingOperator = (string)((Button)sender).Content;
        }

        private void BtnEquals_OnClick(object sender, RoutedEventArgs e)
        {
            Calculate();
            pendingOperator = null;
        }

        private void BtnClear_OnClick(object sender, RoutedEventArgs e)
        {
            stored = null;
            pendingOperator = null;
            newNumber = true;
            TxtDisplay.Text = "0";
        }

        /// <summary>
        /// 用待算的运算符算出结果并显示
        /// </summary>
        private void Calculate()
        {
            decimal current;
            decimal.TryParse(TxtDisplay.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out current);
            if (stored == null || pendingOperator == null)
            {
                stored = current;
            }
            else if (!newNumber)
            {
                switch (pendingOperator)
                {
                    case "+": stored += current; break;
                    case "-": stored -= current; break;
                    case "×": stored *= current; break;
                    case "÷":
                        if (current == 0)
                        {
                            stored = null;
                            newNumber = true;
                            TxtDisplay.Text = "除数不能为0";
                            return;
                        }
                        stored /= current;
                        break;
                }
            }
            newNumber = true;
            TxtDisplay.Text = stored.Value.ToString("0.##########", CultureInfo.InvariantCulture);
        }
    }
}
