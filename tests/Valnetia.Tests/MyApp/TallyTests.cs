/*
 * Tests the daily-income pages: payment records, receipt records, the traders summed from them,
 * and receipt printing. Cash creates the enabled account that the payment and receipt tests use,
 * and adding a record with an account makes the data config return that account for the next
 * entry. The trader test shows one row per trader with counts and sums of that trader's receipts
 * and payments. Printing goes through the printer settings saved in PurchaserConfigService and
 * returns either the choose-a-printer message or the message of the exception raised while
 * printing.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 日收入：付款、收款记录与交易对象（TallyMainPage 的三个页），以及打印小票
    /// </summary>
    [Collection("Server")]
    public class TallyTests
    {
        private readonly ServerFixture _fixture;

        public TallyTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Adds a cash account and returns the single enabled one; Single throws if another enabled
        /// account already exists.
        /// </summary>
        private static AccountVo Cash()
        {
            Assert.True(GBiz.AccountService.AddAccount(new AccountVo { Name = "现金", Enabled = 1 }).Flag);
            return GBiz.AccountService.GetSimpleList(1).Data.Single();
        }

        [Fact]
        public void PayersAreAddedListedEditedAndDeleted()
        {
            _fixture.SignIn();
            var cash = Cash();
            var payers = GBiz.TallyPayerService;
            // A trader name of only a space is rejected.
            Assert.Equal("客户名称不能为空", payers.Add(new TallyPayerVo { TraderName = " ", Money = 5m }).Mistake);
            GBiz.DataConfigService.SaveDefaultData("DEFAULT_LAST_DATA", "DEFAULT_NONE_DATA", "A1", "DEFAULT_LAST_DATA", "DEFAULT_LAST_DATA");
            Assert.True(payers.Add(new TallyPayerVo { TraderName = "张三", TraderPhone = "13800000001", Money = 120m, AccountId = cash.Id, TraderTime = "2024-05-01" }).Flag);
            // The account of the record just added becomes the remembered payer account.
            Assert.Equal(cash.Id, GBiz.DataConfigService.GetTallyPayerAccountId());
            Assert.True(payers.Add(new TallyPayerVo { TraderName = "李四", Money = 80.5m, AccountId = cash.Id, TraderTime = "2024-05-02", Remark = "运费" }).Flag);
            // The later-dated record is listed first, Serial numbers rows from 1, and
            // AccumulateMoney is a running total from the bottom: the older row has 120, the newer
            // adds 80.5 for 200.5.
            var list = payers.GetAllByPage("2024-01-01", "2024-12-31", "", null).Data;
            Assert.Equal(new[] { "李四", "张三" }, list.Select(x => x.TraderName));
            Assert.Equal(new[] { 1L, 2L }, list.Select(x => x.Serial));
            Assert.Equal(new decimal?[] { 200.5m, 120m }, list.Select(x => x.AccumulateMoney));

            // Ids are converted to strings for GetDetail; list[1] is the older record, the one
            // with a phone.
            var detail = payers.GetDetail(Convert.ToString(list[1].Id)).Data;
            Assert.Equal("13800000001", detail.TraderPhone);
            detail.Money = 150m;
            Assert.True(payers.Edit(detail).Flag);
            Assert.Equal(150m, payers.GetDetail(Convert.ToString(detail.Id)).Data.Money);

            // list[0] is the newer record; after removing it, the name filter finds only the older
            // one.
            Assert.True(payers.Remove(Convert.ToString(list[0].Id)).Flag);
            Assert.Equal("张三", payers.GetAllByPage(null, null, "", "张").Data.Single().TraderName);
            // A record without an account is added so the batch removal below covers more than one
            // row.
            Assert.True(payers.Add(new TallyPayerVo { TraderName = "王五", Money = 9m, TraderTime = "2024-05-03" }).Flag);
            // RemoveBatch takes the Values of all listed ids.
            Assert.True(payers.RemoveBatch(payers.GetAllByPage(null, null, "", null).Data.Select(x => x.Id.Value).ToList()).Flag);
            Assert.Empty(payers.GetAllByPage(null, null, "", null).Data);
        }

        [Fact]
        public void PayeesAreAddedWithTheLastAccountRemembered()
        {
            _fixture.SignIn();
            var cash = Cash();
            var payees = GBiz.TallyPayeeService;
            Assert.True(payees.Add(new TallyPayeeVo { TraderName = "赵六", Money = 300m, AccountId = cash.Id, TraderTime = "2024-06-01" }).Flag);
            // The receipt service remembers its own account the same way.
            Assert.Equal(cash.Id, GBiz.DataConfigService.GetTallyPayeeAccountId());
            Assert.True(payees.Add(new TallyPayeeVo { TraderName = "钱七", Money = 40m, TraderTime = "2024-06-02" }).Flag);
            var list = payees.GetAllByPage(null, null, "", null).Data;
            // The later-dated receipt is listed first.
            Assert.Equal(new[] { 40m, 300m }, list.Select(x => x.Money.Value));

            var detail = payees.GetDetail(Convert.ToString(list[0].Id)).Data;
            detail.Remark = "尾款";
            Assert.True(payees.Edit(detail).Flag);
            Assert.Equal("尾款", payees.GetDetail(Convert.ToString(detail.Id)).Data.Remark);
            // list[1] is the 300 receipt, leaving only the other one.
            Assert.True(payees.Remove(Convert.ToString(list[1].Id)).Flag);
            Assert.Equal("钱七", payees.GetAllByPage(null, null, "", null).Data.Single().TraderName);
        }

        [Fact]
        public void TradersSumTheirRecordsAndAreDeleted()
        {
            _fixture.SignIn();
            // One trader gets two receipts and one payment: 300 + 50 = 350 received, 120 paid, a
            // difference of 350 − 120 = 230.
            Assert.True(GBiz.TallyPayeeService.Add(new TallyPayeeVo { TraderName = "张三", TraderPhone = "13800000001", Money = 300m, TraderTime = "2024-06-01" }).Flag);
            Assert.True(GBiz.TallyPayeeService.Add(new TallyPayeeVo { TraderName = "张三", TraderPhone = "13800000001", Money = 50m, TraderTime = "2024-06-02" }).Flag);
            Assert.True(GBiz.TallyPayerService.Add(new TallyPayerVo { TraderName = "张三", TraderPhone = "13800000001", Money = 120m, TraderTime = "2024-06-03" }).Flag);
            Assert.True(GBiz.TallyPayerService.Add(new TallyPayerVo { TraderName = "李四", Money = 80m, TraderTime = "2024-06-03" }).Flag);
            var traders = GBiz.TallyTraderService;
            Assert.Equal(2, traders.GetAllByPage(null).Data.Count);
            var zhang = traders.GetAllByPage("张三").Data.Single();
            Assert.Equal((2, 350m, 1, 120m, 230m), (zhang.TallyPayeeNumber.Value, zhang.TallyPayeeMoney.Value, zhang.TallyPayerNumber.Value, zhang.TallyPayerMoney.Value, zhang.TallyDifferMoney.Value));

            Assert.True(traders.Remove(Convert.ToString(zhang.Id)).Flag);
            Assert.Equal("李四", traders.GetAllByPage(null).Data.Single().Name);
            // A second remove of the same trader id returns the not-found message rather than
            // success.
            Assert.Equal("记录不存在或已删除", traders.Remove(Convert.ToString(zhang.Id)).Mistake);
        }

        [Fact]
        public void PrintingWithoutAPrinterReturnsTheFailure()
        {
            _fixture.SignIn();
            var receipt = new TallyPayerPrintVo { TraderName = "张三", Money = 120m, TraderTime = DateTime.Now };
            var config = GBiz.PurchaserConfigService;
            // No printer name is saved, so Print returns the choose-a-printer message.
            config.SavePrinter(new PurchaserConfigPrinterVo { PrinterDriver = "SmallPrinter", SmallPrinterCount = 1, SmallPageType = 80 });
            Assert.Equal("请在“设置”-“打印设置”中选择打印机。", GBiz.TallyPayerService.Print(receipt).Mistake);

            // Now a printer name is saved that no installed printer has.
            config.SavePrinter(new PurchaserConfigPrinterVo { SmallPrinterName = "没有这台打印机", PrinterDriver = "SmallPrinter", SmallPrinterCount = 1, SmallPageType = 80 });
            var printed = GBiz.TallyPayerService.Print(receipt);
            // Records the exception that PrintDocument.Print raises for the same printer name, so
            // the assertion below can show that the service returns that exception's message as
            // its Mistake.
            var error = Record.Exception(() => new PrintDocument { PrinterSettings = { PrinterName = "没有这台打印机" } }.Print());
            Assert.False(printed.Flag);
            Assert.Equal(error.Message, printed.Mistake);
        }
    }
}
