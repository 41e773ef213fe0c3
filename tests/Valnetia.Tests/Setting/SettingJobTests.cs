/*
 * Exercises what the settings pages save. The local settings are kept in LiteDB, some shared by
 * the machine and some split per account. The server settings cover company details, stock range,
 * sealing points and expense categories. A last test covers the clear flow, where an SMS code is
 * traded for a ticket. Each test signs in a new account through the fixture.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Setting
{
    /// <summary>
    /// 设置（SettingMasterPage）：各页保存的设置按页面的方式读回；数据清除要验证码换来的一次性票证
    /// </summary>
    [Collection("Server")]
    public class SettingJobTests
    {
        private readonly ServerFixture _fixture;

        public SettingJobTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// 存在本机的：自动锁屏、开单显示（本机共用）；打印设置、每件重量（按账号分开）
        /// </summary>
        [Fact]
        public void LocalSettingsAreReadBackPerAccount()
        {
            _fixture.SignIn();
            var config = GBiz.PurchaserConfigService;
            // 2 and 15 are stored as given and come back as TimeType and Timeout.
            Assert.True(config.SaveLockScreen(2, 15).Flag);
            Assert.True(config.SaveOrderSettingRemain("ON").Flag);
            Assert.True(config.SaveOrderSettingCustomer("OFF").Flag);
            Assert.True(config.SavePrinter(new PurchaserConfigPrinterVo { PrinterDriver = "SmallPrinter", SmallPrinterName = "POS-58", SmallPageType = 58, SmallPrinterCount = 2, SmallLeftMargin = 3 }).Flag);
            Assert.True(config.SavePrepareSingleVolume("P1", new List<ProductFeatureConfigDataVo> { new ProductFeatureConfigDataVo { Id = "F1", PrepareSingleVolume = "12.5" }, new ProductFeatureConfigDataVo { Id = "F2", PrepareSingleVolume = "8" } }).Flag);

            var lockScreen = config.GetLockScreen().Data;
            Assert.Equal(new[] { 2, 15 }, new[] { lockScreen.TimeType, lockScreen.Timeout });
            Assert.Equal(new[] { "ON", "OFF" }, new[] { config.GetOrderSettingRemain().Data, config.GetOrderSettingCustomer().Data });
            var printer = config.GetPrinter().Data;
            // SmallLeftMargin comes back as a float, so 3f is expected; a boxed int 3 would not
            // compare equal to it.
            Assert.Equal(new object[] { "POS-58", 58, 2, 3f }, new object[] { printer.SmallPrinterName, printer.SmallPageType, printer.SmallPrinterCount, printer.SmallLeftMargin });
            // Sorted by Id because the order in which the two features are read is not fixed by
            // the test.
            Assert.Equal(new[] { "12.5", "8" }, config.GetFeatureConfigData().Data.OrderBy(x => x.Id).Select(x => x.PrepareSingleVolume));

            // A second new account sees no per-account weights, while the machine-wide lock
            // timeout 15 remains.
            _fixture.SignIn();
            Assert.Empty(config.GetFeatureConfigData().Data);
            Assert.Equal(15, config.GetLockScreen().Data.Timeout);
        }

        /// <summary>
        /// 存在服务器的：公司信息、库存统计范围、封账点（空日期被拒，新的在前，可撤销）、收支类别（改名、删除）
        /// </summary>
        [Fact]
        public void ServerSettingsAreSavedAndListed()
        {
            var phone = _fixture.SignIn();
            // 新账号：公司信息、库存设置页打开时读到空记录
            Assert.True(GBiz.PurchaserCompanyService.GetDetail().Flag);
            Assert.True(GBiz.PurchaserConfigService.GetStockConfig().Flag);
            // 省、市、区县下拉框按上级编码逐级读出；保存后的完整地址由地区名称加详细地址组成（开单对话框、小票读它）
            var province = GBiz.CommonService.GetProvinceList().Data.Single(x => x.Code == "330000");
            var city = GBiz.CommonService.GetCityList(province.Code).Data.Single(x => x.Code == "330100");
            var county = GBiz.CommonService.GetCountyList(city.Code).Data.Single(x => x.Code == "330102");
            // Region is passed as the three codes joined by '/', and DetailAddress is built from
            // their names plus the street.
            var company = GBiz.PurchaserCompanyService.Save("青山果蔬", phone, "张三", "330000/330100/330102", "一号路", "苹果收购", null);
            Assert.True(company.Flag, company.Mistake);
            Assert.Equal(province.Name + city.Name + county.Name + "一号路", company.Data.DetailAddress);
            // Logging in again loads the saved address into LocalSession.
            Assert.True(GBiz.AuthorityService.Login(phone, AESUtils.EncodeAES("pw")).Flag);
            Assert.Equal(company.Data.DetailAddress, LocalSession.CompanyDetailAddress);
            Assert.Equal(new[] { "青山果蔬", "张三", "330000/330100/330102" }, new[] { GBiz.PurchaserCompanyService.GetDetail().Data.CompanyName, company.Data.Contact, company.Data.Region });

            // Only the mode type and the two range dates are read back; the second argument is not
            // checked.
            Assert.True(GBiz.PurchaserConfigService.SaveStockConfig(3, 0, "2024-01-01", "2024-06-30").Flag);
            var stockConfig = GBiz.PurchaserConfigService.GetStockConfig().Data;
            Assert.Equal(new object[] { 3, "2024-01-01", "2024-06-30" }, new object[] { stockConfig.ModeType, stockConfig.ConfigStartTime, stockConfig.ConfigEndTime });

            var sealing = GBiz.SealingAccountService;
            // The refused blank entry is not stored: the list below holds only the two later ones.
            Assert.Equal("封账时间不能为空", sealing.AddSealingAccount(new SealingAccountVo { SealingTime = " " }).Mistake);
            Assert.True(sealing.AddSealingAccount(new SealingAccountVo { SealingTime = "2024-03-31", Description = "一季度" }).Flag);
            Assert.True(sealing.AddSealingAccount(new SealingAccountVo { SealingTime = "2024-06-30", Description = "二季度" }).Flag);
            var points = sealing.GetAllByPage().Data;
            // Latest sealing time first, so removing points[0] leaves the earlier point.
            Assert.Equal(new[] { "2024-06-30", "2024-03-31" }, points.Select(x => x.SealingTime));
            Assert.True(sealing.RemoveSealingAccount(points[0].Id).Flag);
            Assert.Equal("一季度", sealing.GetAllByPage().Data.Single().Description);

            var expenses = GBiz.ExpenseConfigService;
            // SettingExpenseDetailDialog 从图标列表中选一个（图标必选）
            var icons = GBiz.ExpenseIconService.GetAll(1).Data;
            Assert.NotEmpty(icons);
            Assert.True(expenses.AddExpenseConfig("运费", 1, icons[0].Id).Flag);
            Assert.True(expenses.AddExpenseConfig("装卸费", 1, icons[1].Id).Flag);
            var items = expenses.GetAllByPage(1).Data;
            // Newest first: the category added second is listed first with its icon, and Serial
            // numbers the rows 1, 2 in list order.
            Assert.Equal(new[] { "装卸费", "运费" }, items.Select(x => x.Name));
            Assert.Equal(new[] { icons[1].Icon, icons[0].Icon }, items.Select(x => x.Icon));
            Assert.Equal(new int?[] { 1, 2 }, items.Select(x => x.Serial));
            // items[1] is the first category added; it is renamed and items[0] removed, so one
            // renamed category is left.
            Assert.True(expenses.EditExpenseConfig(items[1].Id, "运输费", "icon-3").Flag);
            Assert.True(expenses.RemoveExpenseConfig(items[0].Id).Flag);
            Assert.Equal("运输费", expenses.GetAllByPage(1).Data.Single().Name);
        }

        /// <summary>
        /// SettingDataClearPage：错的验证码换不到票证；票证清除所选的数据（其余保留），只能用一次
        /// </summary>
        [Fact]
        public void DataIsClearedWithAOneTimeTicket()
        {
            var phone = _fixture.SignIn();
            Assert.True(GBiz.StockService.AddStock("一号冷库", 1, null).Flag);
            Assert.True(GBiz.ShipperService.AddShipper(new ShipperVo { Name = "孙记", Enabled = 1 }).Flag);
            Assert.True(GBiz.ShipperService.AddShipper(new ShipperVo { Name = "周家", Enabled = 1 }).Flag);
            Assert.True(GBiz.PurchaserStaffService.AddStaffer(new PurchaserStaffVo { StaffName = "小周", StaffCode = "1001", Password = "abc12345", ConfrimPassword = "abc12345", Status = 1 }).Flag);
            var software = GBiz.SoftwareService;

            Assert.True(software.SendDataClearValidCode().Flag);
            // A wrong code gives no ticket; a fresh code is requested before the correct attempt.
            Assert.Equal("验证码错误", software.ClearConfirm("0").Mistake);
            Assert.True(software.SendDataClearValidCode().Flag);
            var ticket = software.ClearConfirm(_fixture.Server.SmsCode(phone));
            Assert.True(ticket.Flag, ticket.Mistake);

            // The typed confirmation must match exactly; a wrong one is refused and both shippers
            // stay.
            Assert.Equal("请输入“确认清除”", software.Clear(0, 0, 0, 0, 1, 1, ticket.Data, "清除").Mistake);
            Assert.Equal(2, GBiz.ShipperService.GetSimpleList().Data.Count);
            // The two 1 flags in the last positions clear shippers and staff, while the stock
            // stays, as the next three asserts show.
            Assert.True(software.Clear(0, 0, 0, 0, 1, 1, ticket.Data, "确认清除").Flag);
            Assert.Empty(GBiz.ShipperService.GetSimpleList().Data);
            Assert.Empty(GBiz.PurchaserStaffService.GetAllPage(null).Data);
            Assert.Single(GBiz.StockService.GetSimpleAll().Data);
            // The successful clear used up the ticket, so a second clear, even of other data, is
            // refused and the stock is kept.
            Assert.Equal("票证无效或已过期，请返回上一页", software.Clear(0, 0, 1, 0, 0, 0, ticket.Data, "确认清除").Mistake);
            Assert.Single(GBiz.StockService.GetSimpleAll().Data);
        }
    }
}
