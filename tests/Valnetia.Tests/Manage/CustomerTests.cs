/*
 * Covers the buyer and farmer pages' calls for a freshly signed-in account. It checks the
 * validation messages on add, newest-first listing, keyword search, editing a fetched detail, and
 * deletion. Both tests start with SignIn, so each list holds only what that test adds.
 */
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Manage
{
    /// <summary>
    /// 买货方（BuyerMainPage）与农户（FarmerMainPage）：列表、搜索、新增、编辑、删除
    /// </summary>
    [Collection("Server")]
    public class CustomerTests
    {
        private readonly ServerFixture _fixture;

        public CustomerTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void BuyersAreAddedSearchedEditedAndDeleted()
        {
            _fixture.SignIn();
            var buyers = GBiz.BuyerService;
            var all = GBiz.DataConstantService.GetBizCounts()[0].DataValue;
            // The first business-count value of a new account is pinned as "-1,-1".
            Assert.Equal("-1,-1", all);
            // A name of only a space counts as empty.
            Assert.Equal("收货方名称不能为空", buyers.AddBuyer(new BuyerVo { Name = " ", Phone = "13800000001" }).Mistake);
            Assert.True(buyers.AddBuyer(new BuyerVo { Name = "王记果行", Phone = "13800000001", Description = "老客户" }).Flag);
            Assert.True(buyers.AddBuyer(new BuyerVo { Name = "李四商贸", Phone = "13800000002" }).Flag);
            // The call takes a null keyword, -1 for the two middle arguments, page 1 and size 30;
            // newest first puts 李四商贸 at index 0.
            var list = buyers.GetAllByPage(null, -1, -1, 1, 30).Data;
            Assert.Equal(new[] { "李四商贸", "王记果行" }, list.Select(b => b.Name));
            // A buyer added without a description lists it as null, not as an empty string.
            Assert.Equal(new[] { null, "老客户" }, list.Select(b => b.Description));

            var detail = buyers.GetBuyerDetail(list[1].Id).Data;
            Assert.Equal("老客户", detail.Description);
            detail.Phone = "0571-88880000";
            Assert.True(buyers.EditBuyer(detail).Flag);
            // Searching by part of the name finds the edited buyer with its new phone.
            Assert.Equal("0571-88880000", buyers.GetAllByPage("王记", -1, -1, 1, 30).Data.Single().Phone);

            // The entry at index 0 is 李四商贸, so 王记果行 is the one left.
            Assert.True(buyers.RemoveBuyer(list[0].Id).Flag);
            Assert.Equal("王记果行", buyers.GetAllByPage(null, -1, -1, 1, 30).Data.Single().Name);
        }

        [Fact]
        public void FarmersAreAddedSearchedEditedAndDeleted()
        {
            _fixture.SignIn();
            var farmers = GBiz.FarmerService;
            // Adding a farmer requires a phone, which is checked before anything is stored.
            Assert.Equal("农户电话不能为空", farmers.AddFarmer(new FarmerVo { Name = "赵大" }).Mistake);
            Assert.True(farmers.AddFarmer(new FarmerVo { Name = "赵大", Phone = "13800000003" }).Flag);
            Assert.True(farmers.AddFarmer(new FarmerVo { Name = "钱二", Phone = "13800000004", Description = "种苹果" }).Flag);
            var qian = farmers.GetAllByPage("钱二").Data.Single();
            Assert.Equal("种苹果", qian.Description);

            var detail = farmers.GetFarmerDetail(qian.Id).Data;
            Assert.Equal("种苹果", detail.Description);
            detail.Name = "钱老二";
            Assert.True(farmers.EditFarmer(detail).Flag);
            // After renaming, the list keeps the newest-first order, so 钱老二 still comes before 赵大.
            Assert.Equal(new[] { "钱老二", "赵大" }, farmers.GetAllByPage(null).Data.Select(f => f.Name));

            Assert.True(farmers.RemoveFarmer(qian.Id).Flag);
            Assert.Equal("赵大", farmers.GetAllByPage(null).Data.Single().Name);
        }
    }
}
