/*
 * Checks the CalcUtils rules directly, with no server or collection.
 */
using System.Linq;
using SeldaTro.Utils;
using Xunit;

namespace Valnetia.Tests.PurchaseSale
{
    /// <summary>
    /// 开单、汇总用到的计算规则（CalcUtils）
    /// </summary>
    public class CalcRuleTests
    {
        [Fact]
        public void AmountFollowsTheClearingMode()
        {
            // 开单明细行：金额 = 单价 × 重量，按设置页的抹零方式取到元（1 直接抹零、2 四舍五入、3 逢分进位），未设置（0）保留到分
            // 2.12×5 = 10.60：10、11、11；2.08×5 = 10.40：10、10、11；2.55×101 = 257.55
            Assert.Equal(new[] { 10m, 11m, 11m }, new[] { 1, 2, 3 }.Select(mode => CalcUtils.MultiplyValue(2.12m, 5, mode, 0)));
            Assert.Equal(new[] { 10m, 10m, 11m }, new[] { 1, 2, 3 }.Select(mode => CalcUtils.MultiplyValue(2.08m, 5, mode, 0)));
            Assert.Equal(257.55m, CalcUtils.MultiplyValue(2.55m, 101, 0, 0));
            // 0.125 at two places with mode 2 gives 0.13, so halves round up, not to even.
            Assert.Equal(0.13m, CalcUtils.MultiplyValue(0.125m, 1, 2, 2));
        }

        [Fact]
        public void AveragesAreZeroWhenNothingWasWeighed()
        {
            // 合计行单价、列表“全部”行的均价：除以零时为0
            Assert.Equal(0m, CalcUtils.DivideRoundValue(1750m, 0d));
            Assert.Equal(2.43m, CalcUtils.DivideRoundValue(1750m, 720d));
            // 1430 / 560 = 2.553571… kept to four places.
            Assert.Equal(2.5536m, CalcUtils.Avg(1430m, 560, 4));
            // 520 jin / 2000 = 0.26 tons.
            Assert.Equal(0.26d, CalcUtils.Tonnage(520));
        }
    }
}
