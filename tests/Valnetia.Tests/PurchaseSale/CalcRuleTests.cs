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
        public void AmountIsRoundedToWholeYuanOnlyForCashClearing()
        {
            // 开单明细行：金额 = 单价 × 重量，按结算方式取整（1 现款取整到元，其余到分），五入远离零
            Assert.Equal(258m, CalcUtils.MultiplyValue(2.55m, 101, 1, 0));
            Assert.Equal(257.55m, CalcUtils.MultiplyValue(2.55m, 101, 2, 0));
            Assert.Equal(0.13m, CalcUtils.MultiplyValue(0.125m, 1, 2));
        }

        [Fact]
        public void AveragesAreZeroWhenNothingWasWeighed()
        {
            // 合计行单价、列表“全部”行的均价：除以零时为0
            Assert.Equal(0m, CalcUtils.DivideRoundValue(1750m, 0d));
            Assert.Equal(2.43m, CalcUtils.DivideRoundValue(1750m, 720d));
            Assert.Equal(2.5536m, CalcUtils.Avg(1430m, 560, 4));
            Assert.Equal(0.26d, CalcUtils.Tonnage(520));
        }
    }
}
