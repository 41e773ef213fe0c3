/*
 * Covers the product, shipper and warehouse pages for a freshly signed-in account. Each test adds
 * two records, checks the newest-first list, edits a fetched detail, and then deletes one.
 * Deleting needs the code sent to the signed-in phone by SendDelValidCode, which the test reads
 * back through the server's SmsCode. The product test also uploads a file from the fixture's data
 * directory and downloads it by the returned URL to compare bytes.
 */
using System.IO;
using System.Linq;
using System.Net;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.Manage
{
    /// <summary>
    /// 商品（ProductMainPage）、货主（ShipperMainPage）、仓库（StockMainPage）；删除要主账号手机收到的验证码
    /// </summary>
    [Collection("Server")]
    public class GoodsTests
    {
        private readonly ServerFixture _fixture;

        public GoodsTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Builds a product feature; a null id marks it as a new feature.
        /// </summary>
        private static ProductFeatureVo Feature(string name, int sequence, string id = null)
        {
            return new ProductFeatureVo { Id = id, Name = name, Sequence = sequence };
        }

        [Fact]
        public void ProductsAreAddedWithFeaturesAndImageEditedAndDeleted()
        {
            var phone = _fixture.SignIn();
            var products = GBiz.ProductService;
            var file = Path.Combine(_fixture.DataDir, "apple.png");
            // A short byte array is written and must come back byte for byte from the URL that
            // Upload returns.
            File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            var image = GBiz.ImageService.Upload(file);
            Assert.True(image.Flag, image.Mistake);
            Assert.Equal(File.ReadAllBytes(file), new WebClient().DownloadData(image.Data));

            Assert.True(products.AddProduct(new ProductVo { Name = "苹果", Enabled = 1, ImageUrl = image.Data, ProductFeatures = new[] { Feature("大果", 10), Feature("中果", 20) }.ToList() }).Flag);
            Assert.True(products.AddProduct(new ProductVo { Name = "梨", Enabled = 1, ProductFeatures = new[] { Feature("统货", 10) }.ToList() }).Flag);
            var list = products.GetAllPage(null).Data;
            Assert.Equal(new[] { "梨", "苹果" }, list.Select(p => p.Name));

            var apple = products.GetProductDetail(list[1].Id).Data;
            // Features are sorted by Sequence before comparing, so the order of the detail's list
            // does not matter.
            Assert.Equal(new[] { "大果", "中果" }, apple.ProductFeatures.OrderBy(f => f.Sequence).Select(f => f.Name));
            apple.Name = "红富士";
            // Replacing the whole list with new sequences puts 中果 before 大果 and adds 小果.
            apple.ProductFeatures = new[] { Feature("中果", 10), Feature("大果", 20), Feature("小果", 30) }.ToList();
            Assert.True(products.EditProduct(apple).Flag);
            Assert.Equal(new[] { "中果", "大果", "小果" }, products.GetProductDetail(apple.Id).Data.ProductFeatures.OrderBy(f => f.Sequence).Select(f => f.Name));

            // A null code is refused before any code has been sent.
            Assert.Equal("验证码不能为空", products.RemoveProduct(apple.Id, null).Mistake);
            Assert.True(products.SendDelValidCode().Flag);
            Assert.True(products.RemoveProduct(apple.Id, _fixture.Server.SmsCode(phone)).Flag);
            // An empty keyword lists everything, just like null.
            Assert.Equal("梨", products.GetAllPage("").Data.Single().Name);
        }

        [Fact]
        public void ShippersAreAddedEditedAndDeletedWithTheCode()
        {
            var phone = _fixture.SignIn();
            var shippers = GBiz.ShipperService;
            Assert.Equal("农户名称不能为空", shippers.AddShipper(new ShipperVo { Name = "" }).Mistake);
            Assert.True(shippers.AddShipper(new ShipperVo { Name = "孙记", Phone = "13800000005", Enabled = 1 }).Flag);
            Assert.True(shippers.AddShipper(new ShipperVo { Name = "周家", Enabled = 1, Description = "外地" }).Flag);
            var list = shippers.GetAllPage(null).Data;
            Assert.Equal(new[] { "周家", "孙记" }, list.Select(s => s.Name));

            var zhou = shippers.GetShipperDetail(list[0].Id).Data;
            Assert.Equal("外地", zhou.Description);
            // Disabling goes through EditShipper with Enabled 0, and the detail reads it back.
            zhou.Enabled = 0;
            Assert.True(shippers.EditShipper(zhou).Flag);
            Assert.Equal(0, shippers.GetShipperDetail(zhou.Id).Data.Enabled);

            Assert.True(shippers.SendDelValidCode().Flag);
            Assert.True(shippers.RemoveShipper(zhou.Id, _fixture.Server.SmsCode(phone)).Flag);
            Assert.Equal("孙记", shippers.GetAllPage(null).Data.Single().Name);
        }

        [Fact]
        public void StocksAreAddedEditedAndDeletedWithTheCode()
        {
            var phone = _fixture.SignIn();
            var stocks = GBiz.StockService;
            // AddStock takes the name, the enabled flag and the description directly; the
            // description may be null.
            Assert.True(stocks.AddStock("一号冷库", 1, "东区").Flag);
            Assert.True(stocks.AddStock("二号冷库", 1, null).Flag);
            var list = stocks.GetAllPage(null).Data;
            Assert.Equal(new[] { "二号冷库", "一号冷库" }, list.Select(s => s.Name));

            var first = stocks.GetStockDetail(list[1].Id).Data;
            Assert.Equal("东区", first.Description);
            // One edit renames the warehouse and disables it, keeping the old description.
            Assert.True(stocks.EditStock(first.Id, "一号冷库（旧）", 0, first.Description).Flag);
            Assert.Equal(0, stocks.GetStockDetail(first.Id).Data.Enabled);

            Assert.True(stocks.SendDelValidCode().Flag);
            // A wrong code fails with a message even after a code was sent; the real code then
            // succeeds.
            Assert.Equal("验证码错误", stocks.RemoveStock(first.Id, "000000").Mistake);
            Assert.True(stocks.RemoveStock(first.Id, _fixture.Server.SmsCode(phone)).Flag);
            // The keyword 冷库 matches both names, so a single result shows the deletion.
            Assert.Equal("二号冷库", stocks.GetAllPage("冷库").Data.Single().Name);
        }
    }
}
