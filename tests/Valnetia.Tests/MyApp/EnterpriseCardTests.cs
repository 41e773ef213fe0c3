/*
 * Checks that a later save of the enterprise card replaces the earlier one, so Get returns the
 * second save's company name and config value, and that printing the card is refused while the
 * printer setting names no printer.
 */
using SeldaTro.Model.Vo;
using SeldaTro.Model.Vo.MyApp;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 企业名片：载入、保存、打印
    /// </summary>
    [Collection("Server")]
    public class EnterpriseCardTests
    {
        private readonly ServerFixture _fixture;

        public EnterpriseCardTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void CardIsSavedLoadedAndNeedsAPrinterToPrint()
        {
            _fixture.SignIn();
            var cards = GBiz.EnterpriseCardService;
            Assert.True(cards.Save("aGVsbG8=", "青山果蔬", "一号路", "13900000003", "PUARCHASE").Flag);
            // The same QR string is saved both times, so only the name and the comma-separated
            // config value differ between saves.
            Assert.True(cards.Save("aGVsbG8=", "青山果蔬合作社", "一号路", "13900000003", "PUARCHASE,SALE").Flag);
            var card = cards.Get().Data;
            Assert.Equal("青山果蔬合作社", card.CompanyName);
            Assert.Equal("PUARCHASE,SALE", card.ConfigValue);
            Assert.Equal("aGVsbG8=", card.QrCode);

            // Saving only a driver with no printer name is what produces the refusal message
            // below.
            GBiz.PurchaserConfigService.SavePrinter(new PurchaserConfigPrinterVo { PrinterDriver = "SmallPrinter" });
            var printed = cards.Print(new EnterpriseCardPrintVo { CompanyName = card.CompanyName });
            Assert.Equal("请在“设置”-“打印设置”中选择打印机。", printed.Mistake);
        }
    }
}
