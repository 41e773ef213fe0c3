/*
 * Provides the rounding, division and pricing arithmetic for amounts and weights, and every
 * rounding goes through Round, so halves always move away from zero.
 */
using System;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 数值计算（金额用decimal，重量用double，四舍五入）
    /// </summary>
    public static class CalcUtils
    {
        /// <summary>
        /// 斤数换算为吨（保留4位）
        /// </summary>
        public static double Tonnage(double volume)
        {
            // Divides by 2000 jin per tonne: 3000 gives 1.5, and 1234 gives 0.617.
            return Round(volume / 2000, 4);
        }

        #region 四舍五入
        public static double Round(double value, int digits)
        {
            // AwayFromZero rounds 2.5 to 3 and -2.5 to -3, instead of the banker's rounding that
            // Math.Round uses by default.
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        public static decimal Round(decimal value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        public static double? Round(double? value, int digits)
        {
            // Null stays null instead of becoming 0.
            return value.HasValue ? Round(value.Value, digits) : (double?)null;
        }

        public static decimal? Round(decimal? value, int digits)
        {
            return value.HasValue ? Round(value.Value, digits) : (decimal?)null;
        }
        #endregion

        #region 除法（除数为0时结果为0）
        public static decimal DivideRoundValue(decimal dividend, decimal divisor, int digits = 2)
        {
            // A zero divisor returns 0 instead of throwing DivideByZeroException.
            return divisor == 0 ? 0 : Round(dividend / divisor, digits);
        }

        public static decimal DivideRoundValue(decimal dividend, double divisor, int digits = 2)
        {
            // The double divisor is converted to decimal first; NaN or infinity cannot be
            // converted and throw OverflowException.
            return DivideRoundValue(dividend, (decimal)divisor, digits);
        }

        public static double DivideRoundValue(double dividend, double divisor, int digits = 2)
        {
            return divisor == 0 ? 0 : Round(dividend / divisor, digits);
        }
        #endregion

        /// <summary>
        /// 均价：金额除以重量
        /// </summary>
        public static decimal Avg(decimal total, double volume, int digits)
        {
            // For example, 100 over 30 at 2 digits gives 3.33, and zero volume gives 0.
            return DivideRoundValue(total, volume, digits);
        }

        /// <summary>
        /// 金额 = 单价 × 重量；抹零方式（1 直接抹零 2 四舍五入 3 逢分进位）按给定位数（默认0位，到元）取，未设置保留到分
        /// </summary>
        public static decimal MultiplyValue(decimal unitPrice, double volume, int clearingMode, int digits = 0)
        {
            // scale is 10^digits, e.g. 100 for two digits, so truncating or taking the ceiling of
            // value × scale and dividing back keeps that many decimals.
            decimal value = unitPrice * (decimal)volume, scale = (decimal)Math.Pow(10, digits);
            // Example: 2.35 × 10.5 = 24.675 with digits 0. Mode 1 gives 24, mode 2 gives 25, mode
            // 3 gives 25, and any other mode ignores digits and gives 24.68.
            switch (clearingMode)
            {
                case 1: return Math.Truncate(value * scale) / scale;
                case 2: return Round(value, digits);
                case 3: return Math.Ceiling(value * scale) / scale;
                default: return Round(value, 2);
            }
        }
    }
}
