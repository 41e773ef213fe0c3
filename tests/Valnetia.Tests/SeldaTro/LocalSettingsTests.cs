/*
 * Points DbCenterUtils.DataDir at a fresh temp folder and opens a LocalSession for a random
 * username, then writes settings through GBiz services and reads them back from the local LiteDB.
 * The constructor keeps the previous DataDir and Dispose restores it, clears the session cache and
 * deletes the folder. This keeps the swap of that static setting away from the other classes in
 * the Server collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeldaTro.Model.Lite;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Xunit;

namespace Valnetia.Tests.SeldaTro
{
    /// <summary>
    /// 本地LiteDB中的设置按写入的内容读回（库文件放在测试自己的临时目录）
    /// </summary>
    [Collection("Server")]
    public class LocalSettingsTests : IDisposable
    {
        /// <summary>
        /// Captured before the constructor changes it, since field initialisers run before the
        /// constructor body.
        /// </summary>
        private readonly string oldDataDir = DbCenterUtils.DataDir;
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "seldatro-" + Guid.NewGuid().ToString("N"));

        public LocalSettingsTests()
        {
            Directory.CreateDirectory(dataDir);
            DbCenterUtils.DataDir = dataDir;
            // A random username means the values read back below are this session's own and not
            // left from an earlier run.
            LocalSession.Init(new AuthUserLite { Id = "1", Username = "u" + Guid.NewGuid().ToString("N"), PurchaserId = "p1" }, null, new List<PermissionLite>());
        }

        public void Dispose()
        {
            LocalSession.ClearCache();
            DbCenterUtils.DataDir = oldDataDir;
            Directory.Delete(dataDir, true);
        }

        [Fact]
        public void DataConfigReadsBackWhatWasWritten()
        {
            var service = GBiz.DataConfigService;
            service.SetDataConfig("Color", "red");
            // The second write to the same key is the one read back.
            service.SetDataConfig("Color", "blue");
            Assert.Equal("blue", service.GetDataConfigValue("Color"));
            // Values are kept per username, so another username gets null for the same key.
            Assert.Null(service.GetDataConfigValueByUsername("someone-else", "Color"));

            // 默认为“最后使用”：记住最后使用的货品；改为固定默认后取默认值
            service.SetCollectLastProductId("P7");
            Assert.Equal("P7", service.GetCollectLastProductId());
            // Once a fixed default is saved the remembered product no longer counts: P8 is written
            // but P1 is returned, and the fourth argument is read back as the stock-in account.
            service.SaveDefaultData("P1", "DEFAULT_NONE_DATA", "A1", "A2", "S1");
            service.SetCollectLastProductId("P8");
            Assert.Equal("P1", service.GetCollectLastProductId());
            Assert.Equal("A2", service.GetStockInLastAccountId());
        }

        [Fact]
        public void PurchaserConfigReadsBackWhatWasWritten()
        {
            var service = GBiz.PurchaserConfigService;
            service.SaveWarning("10", "20", "30", "40");
            var warning = service.GetWarning().Data;
            Assert.Equal(new[] { "10", "20", "30", "40" }, new[] { warning.AmountWarning, warning.PriceWarning, warning.VolumeWarning, warning.RemnantVolumeWarning });

            service.SaveClearingMode(2);
            Assert.Equal(2, service.GetClearingMode().Data);

            service.SaveFeatureConfigData("fix", "G1", new List<ProductFeatureConfigDataVo> { new ProductFeatureConfigDataVo { Id = "F1", FixSinglePrice = "3.5" } });
            // Both saves for the same product and feature fill different price fields and end up
            // in one record holding both.
            service.SaveFeatureConfigData("rank", "G1", new List<ProductFeatureConfigDataVo> { new ProductFeatureConfigDataVo { Id = "F1", RankDifferPrice = "0.2" } });
            var feature = service.GetFeatureConfigData().Data.Single();
            Assert.Equal(new[] { "G1", "F1", "3.5", "0.2" }, new[] { feature.ProductId, feature.Id, feature.FixSinglePrice, feature.RankDifferPrice });
        }
    }
}
