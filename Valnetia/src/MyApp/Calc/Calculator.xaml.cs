/*
 * Four-function calculator that works left to right: each operator press first applies the pending
 * operator to the stored number and the display, then remembers the new operator. All buttons
 * share stored, pendingOperator and newNumber; newNumber makes the next digit start a fresh entry
 * and makes repeated operator presses only swap the operator.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Valnetia.Pages.MyApp.Calc
{
    /// <summary>
    /// 计算器：数字、小数点、加减乘除、等于、清除
    /// </summary>
    public partial class Calculator : Window
    {
        /// <summary>
        /// 运算符前面的数
        /// </summary>
        private decimal stored;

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
            // A lone "0" is replaced rather than extended, so 0 then 5 shows "5", while "0." keeps
            // growing.
            TxtDisplay.Text = newNumber || TxtDisplay.Text == "0" ? digit : TxtDisplay.Text + digit;
            newNumber = false;
        }

        private void BtnPoint_OnClick(object sender, RoutedEventArgs e)
        {
            if (newNumber)
            {
                TxtDisplay.Text = "0";
                newNumber = false;
            }
            if (!TxtDisplay.Text.Contains("."))
            {
                TxtDisplay.Text += ".";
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
            // A failed parse, for example when an error message is on the display, counts as 0.
            decimal.TryParse(TxtDisplay.Text, out current);
            if (pendingOperator == null)
            {
                // Trace of 7 + 3 =: "+" stores 7, then "=" finds "+" pending with fresh input and
                // stores 10.
                stored = current;
            }
            else if (!newNumber)
            {
                // Checked before the arithmetic because decimal division by zero throws
                // DivideByZeroException, which the catch below doesn't handle.
                if (pendingOperator == "÷" && current == 0)
                {
                    newNumber = true;
                    TxtDisplay.Text = "除数不能为0";
                    return;
                }
                try
                {
                    stored = pendingOperator == "+" ? stored + current : pendingOperator == "-" ? stored - current
                        : pendingOperator == "×" ? stored * current : stored / current;
                }
                catch (OverflowException)
                {
                    newNumber = true;
                    TxtDisplay.Text = "数值超出范围";
                    return;
                }
            }
            newNumber = true;
            // Shows at most ten decimal places and no trailing zeros: 1 ÷ 3 shows "0.3333333333".
            TxtDisplay.Text = stored.ToString("0.##########");
        }
    }
}
