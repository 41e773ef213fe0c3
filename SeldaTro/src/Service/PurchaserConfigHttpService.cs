using System;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote.Settings;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 客户系统配置Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/PurchaserConfig")]
    public interface PurchaserConfigHttpService
    {
        /// <summary>
        /// 获取订单设置
        /// </summary>
        [PostMapping("getOrderSetting")]
        RemoteResponse<HttpRemote<String>> GetOrderSetting();

        /// <summary>
        /// 保存订单设置
        /// </summary>
        [PostMapping("saveOrderSetting")]
        RemoteResponse<HttpRemote> SaveOrderSetting(String configValue);

        /// <summary>
        /// 保存打印配置
        /// </summary>
        [PostMapping("savePrinter", ContentType = "application/json")]
        RemoteResponse<HttpRemote> SavePrinter(PurchaserConfigPrinterSaveReqRO saveReqRo);

        /// <summary>
        /// 获取锁屏设置
        /// </summary>
        [PostMapping("getLockScreen")]
        RemoteResponse<HttpRemote<PurchaserConfigLockScreenRespRO>> GetLockScreen();

        /// <summary>
        /// 保存锁屏设置
        /// </summary>
        [PostMapping("saveLockScreen", ContentType = "application/json")]
        RemoteResponse<HttpRemote> SaveLockScreen(PurchaserConfigLockScreenSaveReqRO saveReqRo);

        /// <summary>
        /// 获取进销存进存常规配置
        /// </summary>
        [PostMapping("getStockConfig")]
        RemoteResponse<HttpRemote<PurchaserConfigStockRespRO>> GetStockConfig();

        /// <summary>
        /// 保存进销存进存常规配置
        /// </summary>
        [PostMapping("saveStockConfig", ContentType = "application/json")]
        RemoteResponse<HttpRemote> SaveStockConfig(PurchaserConfigStockSaveReqRO saveReqRo);
    }
}
