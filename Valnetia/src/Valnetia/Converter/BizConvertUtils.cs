/*
 * Three WPF binding converters. The first turns an image location into a BitmapImage: for a web
 * address it prefers a locally cached copy and otherwise queues a background download. The second
 * compares a string, int, double or decimal value with the converter parameter and returns one of
 * two configurable Visibility values. The third maps a level number from 1 to 4 to a configured
 * brush. Only the visibility and color converters have a non-throwing ConvertBack, and both return
 * null.
 */
using SeldaTro.Utils;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Valnetia.Converter
{
    public class ImageUrlToFileConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            string imageUrl = System.Convert.ToString(value);
            if (string.IsNullOrWhiteSpace(imageUrl))
            {
                return null;
            }
            try
            {
                if (imageUrl.StartsWith("http://") || imageUrl.StartsWith("https://"))
                {
                    string imageFile = imageUrl;
                    // A non-empty result is a local copy of this URL, used instead of the remote
                    // address. When it is empty, a below-normal-priority download is queued, but
                    // this call does not use its result and still builds the bitmap from the
                    // remote URL.
                    string path = ImageUtils.GetResourceNameImage(imageUrl);
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        imageFile = path;
                    }
                    else
                    {
                        SDK.Future.FutureUtils.QueueWorkItem(() =>
                        {
                            var fileName = System.IO.Path.GetFileName(imageUrl);
                            var ext = System.IO.Path.GetExtension(imageUrl);
                            var imgFile = ImageUtils.DownloadImageFile(imageUrl, ext);
                        }, SDK.Future.WorkItemPriority.BelowNormal);
                    }
                    var resultBmp = new BitmapImage();
                    resultBmp.BeginInit();
                    resultBmp.UriSource = new Uri(imageFile, UriKind.Absolute);
                    // OnLoad caches the whole image in memory when it is loaded, so the bitmap
                    // does not hold the source open afterwards.
                    resultBmp.CacheOption = BitmapCacheOption.OnLoad;
                    resultBmp.EndInit();
                    return resultBmp;
                }
                // The File.Exists test also lets plain rooted paths through. A relative path would
                // make the absolute Uri constructor throw, which the catch below turns into null.
                if (imageUrl.StartsWith("file://") || System.IO.File.Exists(imageUrl))
                {
                    var resultBmp = new BitmapImage();
                    resultBmp.BeginInit();
                    resultBmp.UriSource = new Uri(imageUrl, UriKind.Absolute);
                    resultBmp.CacheOption = BitmapCacheOption.OnLoad;
                    resultBmp.EndInit();
                    return resultBmp;
                }
            }
            catch (Exception) { }
            // Reached for unsupported locations and for any exception during URI or bitmap
            // creation, so the bound element simply shows no image.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a two-way binding that writes back would throw here.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 指定值与数值比较，返回可见性（可设置小于时是显示或隐藏）
    /// </summary>
    public class LessThanValueToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// 小于时是显示还是隐藏
        /// </summary>
        public Visibility Display
        {
            // With no value set, this is Visibility.Visible, the enum's zero value.
            get;set ;
        }
        /// <summary>
        /// 不小于时是显示还是隐藏
        /// </summary>
        public Visibility UnDisplay
        {
            get;set ;
        } = Visibility.Hidden;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                string strVal = value as string;
                // 字符串比较
                if (strVal != null)
                {
                    try
                    {
                        // 无法转换将抛出异常
                        int param = System.Convert.ToInt32(parameter);

                        // For example, value "5" with parameter "10" gives 5 < 10 and returns
                        // Display. A non-numeric string or parameter throws, is swallowed, and
                        // falls through to UnDisplay.
                        if (System.Convert.ToInt32(strVal) < param)
                        {
                            return Display;
                        }
                    }
                    catch (Exception) { }
                }
                // Int整形比较
                else if (value is int)
                {
                    int valInt = (int)value;
                    // Unlike the string branch, this has no try, so a parameter that cannot be
                    // converted to int throws out of Convert.
                    int param = System.Convert.ToInt32(parameter);
                    if (valInt < param)
                    {
                        return Display;
                    }
                }
                // Double浮点比较
                else if (value is double)
                {
                    double valDble = (double)value;
                    double param = System.Convert.ToDouble(parameter);
                    if (valDble < param)
                    {
                        return Display;
                    }
                }
                // Decimal比较
                else if (value is decimal)
                {
                    Decimal valDecl = (decimal)value;
                    Decimal param = System.Convert.ToDecimal(parameter);
                    if (valDecl < param)
                    {
                        return Display;
                    }
                }
            }
            // Covers null values, unsupported value types, and values not less than the parameter.
            return UnDisplay;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class RemindLevelColorConverter : IValueConverter
    {
        public Brush Color1
        {
            get;set ;
        }
        public Brush Color2
        {
            get;set ;
        }
        public Brush Color3
        {
            get;set ;
        }
        public Brush Color4
        {
            get;set ;
        }
        public Brush DefaultColor
        {
            get;set ;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return DefaultColor;
            }
            // Convert.ToInt32 accepts numeric strings and rounds fractional numbers, so "2" gives
            // Color2 and 2.6 rounds to 3 and gives Color3. A non-numeric string throws.
            int level = System.Convert.ToInt32(value);
            if (level == 1)
            {
                return Color1;
            }
            if (level == 2)
            {
                return Color2;
            }
            if (level == 3)
            {
                return Color3;
            }
            if (level == 4)
            {
                return Color4;
            }
            // Any level outside 1 to 4, such as 0, 5 or a negative number, gets the default brush.
            return DefaultColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
