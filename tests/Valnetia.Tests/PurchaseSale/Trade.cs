/*
 * Builds the shared setup for the purchase and sale tests and assembles orders the way the order
 * dialogs do. Open signs in a new account, makes it a paid member unless told not to, and creates
 * one product with two grades, two shippers and a cash account. It then reads them all back, so
 * the ids are the server's. Collect and Sale pair the i-th tuple with the product's i-th grade, so
 * the tuple order selects the grade. Both set clearing mode 1 and today's date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.PurchaseSale
{
    /// <summary>
    /// 收购、出售测试的共同准备：一个商品（一级、二级两个规格）、两个收购商、一个账户；按开单对话框组装订单
    /// </summary>
    public class Trade
    {
        public ProductVo Product;
        public ShipperVo Main;
        public ShipperVo Other;
        public AccountVo Cash;
        public string Phone;

        /// <summary>
        /// Uses the same yyyy-MM-dd form as the services' date filters.
        /// </summary>
        public static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// 登录一个新账号并建好基础资料；paid 为真时由测试让它成为付费会员（开单要求）
        /// </summary>
        public static Trade Open(ServerFixture fixture, bool paid = true)
        {
            var phone = fixture.SignIn();
            if (paid)
            {
                // Opening orders requires a paid member, so the account is made paid before any
                // order is added.
                fixture.Server.MakePaid(phone, 30);
            }
            var features = new List<ProductFeatureVo> { new ProductFeatureVo { Name = "一级", Sequence = 1 }, new ProductFeatureVo { Name = "二级", Sequence = 2 } };
            Assert.True(GBiz.ProductService.AddProduct(new ProductVo { Name = "苹果", Enabled = 1, ProductFeatures = features }).Flag);
            foreach (var name in new[] { "主号", "老王" })
            {
                Assert.True(GBiz.ShipperService.AddShipper(new ShipperVo { Name = name, Enabled = 1 }).Flag);
            }
            Assert.True(GBiz.AccountService.AddAccount(new AccountVo { Name = "现金", Enabled = 1 }).Flag);
            // Reading the records back returns their server ids; Single relies on the new account
            // holding just one product and one account.
            var shippers = GBiz.ShipperService.GetSimpleList(1).Data;
            return new Trade
            {
                Phone = phone,
                Product = GBiz.ProductService.GetSimpleListWithConfig(null, 1).Data.Single(),
                Main = shippers.Single(s => s.Name == "主号"),
                Other = shippers.Single(s => s.Name == "老王"),
                Cash = GBiz.AccountService.GetSimpleList(1).Data.Single()
            };
        }

        /// <summary>
        /// 收购单：每个规格 (件数, 每件重量, 单价)
        /// </summary>
        public CollectOrderVo Collect(string farmer, ShipperVo shipper, params (long amount, double single, decimal unitPrice)[] items)
        {
            return new CollectOrderVo
            {
                FarmerName = farmer, ProductId = Product.Id, ShipperId = shipper.Id, AccountId = Cash.Id, ClearingMode = 1, OrderTime = Today,
                CollectOrderItemList = items.Select((x, i) => new CollectOrderItemVo
                {
                    FeatureId = Product.ProductFeatures[i].Id, FeatureName = Product.ProductFeatures[i].Name, Amount = x.amount, SingleVolume = x.single, UnitPrice = x.unitPrice
                }).ToList()
            };
        }

        /// <summary>
        /// 出售单：每个规格 (件数, 每件重量, 单价)
        /// </summary>
        public SaleOrderVo Sale(string buyer, ShipperVo shipper, params (long amount, double single, decimal unitPrice)[] items)
        {
            return new SaleOrderVo
            {
                BuyerName = buyer, ProductId = Product.Id, ShipperId = shipper.Id, AccountId = Cash.Id, ClearingMode = 1, OrderTime = Today,
                SaleOrderItemList = items.Select((x, i) => new SaleOrderItemVo
                {
                    FeatureId = Product.ProductFeatures[i].Id, FeatureName = Product.ProductFeatures[i].Name, Amount = x.amount, SingleVolume = x.single, UnitPrice = x.unitPrice
                }).ToList()
            };
        }
    }
}
