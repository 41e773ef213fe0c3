/*
 * One-way value converter deciding whether a detail cell can be edited; ConvertBack leaves the
 * bound source untouched.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Valnetia.Pages.PurchaseSale.Sale
{
    /// <summary>
    /// 明细单元格能否编辑：规格设了固定单价（或预录每件重量）时不能改，值为0时可以
    /// </summary>
    public class CellEditableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or a value equal to zero, yields true (editable); 12.5 yields false, so a
            // preset figure locks the cell.
            return value == null || System.Convert.ToDecimal(value, culture) == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
