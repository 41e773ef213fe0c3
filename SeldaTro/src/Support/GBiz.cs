/*
 * Acts as the static entry point to the application's services. Init must run first. It starts the
 * injection container with the ServerAddress app setting and this assembly, and it installs a
 * token provider on RemoteProxy. After that, GetService and the named properties fetch instances
 * from the container. The properties hold no state of their own and call the container on every
 * access.
 */
using System.Configuration;
using SeldaTro.Service;
using SeldaTro.Service.Gather;
using Valnetia.SDK.Inject;
using Valnetia.SDK.Remote;

namespace SeldaTro.Support
{
    /// <summary>
    /// 业务服务入口：由注入容器提供各服务
    /// </summary>
    public static class GBiz
    {
        /// <summary>
        /// 初始化注入容器（服务器地址取自配置 ServerAddress），并让远程调用带上登录令牌
        /// </summary>
        public static void Init()
        {
            // ConfigurationManager.AppSettings returns null when the ServerAddress key is missing,
            // and that null is passed straight to the container.
            InjectContainer.Init(ConfigurationManager.AppSettings["ServerAddress"], typeof(GBiz).Assembly);
            // This is a delegate rather than a value, so the token is read from LocalSession each
            // time it is asked for. Logging in again or clearing the session therefore changes the
            // token used afterwards without another Init call. With no stored user, it yields
            // null.
            RemoteProxy.AccessToken = () => LocalSession.AccessToken;
        }

        /// <summary>
        /// 取得服务或远程接口
        /// </summary>
        public static T GetService<T>()
        {
            // The properties below are shortcuts over this call, and any other registered type can
            // be requested here directly without adding a property.
            return InjectContainer.Get<T>();
        }

        #region 服务
        /// <summary>
        /// Each property is expression-bodied, so it resolves the service on every access instead
        /// of caching it. Whether the same instance comes back each time is up to the container.
        /// </summary>
        public static AccountOrderLogService AccountOrderLogService => GetService<AccountOrderLogService>();
        public static AccountService AccountService => GetService<AccountService>();
        public static AttendanceDeptService AttendanceDeptService => GetService<AttendanceDeptService>();
        public static AttendanceRegisterService AttendanceRegisterService => GetService<AttendanceRegisterService>();
        public static AttendanceStaffService AttendanceStaffService => GetService<AttendanceStaffService>();
        public static AuthorityService AuthorityService => GetService<AuthorityService>();
        public static BuyerService BuyerService => GetService<BuyerService>();
        public static CommonService CommonService => GetService<CommonService>();
        public static DataConfigService DataConfigService => GetService<DataConfigService>();
        /// <summary>
        /// DataConstantService is marked [InjectService] in its own class, as are TrackScanService
        /// and TrackSysService further down.
        /// </summary>
        public static DataConstantService DataConstantService => GetService<DataConstantService>();
        public static DeviceService DeviceService => GetService<DeviceService>();
        public static EnterpriseCardService EnterpriseCardService => GetService<EnterpriseCardService>();
        public static ExchangeCollectOrderService ExchangeCollectOrderService => GetService<ExchangeCollectOrderService>();
        public static ExchangeRemainService ExchangeRemainService => GetService<ExchangeRemainService>();
        public static ExchangeReportService ExchangeReportService => GetService<ExchangeReportService>();
        public static ExchangeSaleOrderService ExchangeSaleOrderService => GetService<ExchangeSaleOrderService>();
        public static ExchangeStatisticsService ExchangeStatisticsService => GetService<ExchangeStatisticsService>();
        public static ExpenseConfigService ExpenseConfigService => GetService<ExpenseConfigService>();
        public static ExpenseIconService ExpenseIconService => GetService<ExpenseIconService>();
        public static ExpenseService ExpenseService => GetService<ExpenseService>();
        public static FarmerService FarmerService => GetService<FarmerService>();
        public static HomeService HomeService => GetService<HomeService>();
        public static ImageService ImageService => GetService<ImageService>();
        public static MemberCheckService MemberCheckService => GetService<MemberCheckService>();
        public static NotepadService NotepadService => GetService<NotepadService>();
        public static OrderTraceService OrderTraceService => GetService<OrderTraceService>();
        public static PhoneBookGroupService PhoneBookGroupService => GetService<PhoneBookGroupService>();
        public static PhoneBookService PhoneBookService => GetService<PhoneBookService>();
        public static ProductFeatureService ProductFeatureService => GetService<ProductFeatureService>();
        public static ProductService ProductService => GetService<ProductService>();
        public static ProfitService ProfitService => GetService<ProfitService>();
        public static PurchaserCompanyService PurchaserCompanyService => GetService<PurchaserCompanyService>();
        public static PurchaserConfigService PurchaserConfigService => GetService<PurchaserConfigService>();
        public static PurchaserRoleService PurchaserRoleService => GetService<PurchaserRoleService>();
        public static PurchaserService PurchaserService => GetService<PurchaserService>();
        public static PurchaserStaffService PurchaserStaffService => GetService<PurchaserStaffService>();
        public static RemindService RemindService => GetService<RemindService>();
        public static SealingAccountService SealingAccountService => GetService<SealingAccountService>();
        public static ShipperService ShipperService => GetService<ShipperService>();
        public static SmsGroupService SmsGroupService => GetService<SmsGroupService>();
        public static SoftwareService SoftwareService => GetService<SoftwareService>();
        public static StockInOrderService StockInOrderService => GetService<StockInOrderService>();
        public static StockOutOrderService StockOutOrderService => GetService<StockOutOrderService>();
        public static StockService StockService => GetService<StockService>();
        public static TallyPayeeService TallyPayeeService => GetService<TallyPayeeService>();
        public static TallyPayerService TallyPayerService => GetService<TallyPayerService>();
        public static TallyTraderService TallyTraderService => GetService<TallyTraderService>();
        public static TrackDataService TrackDataService => GetService<TrackDataService>();
        public static TrackPrintService TrackPrintService => GetService<TrackPrintService>();
        /// <summary>
        /// TrackScanService and TrackSysService get their HTTP service through an [InjectProperty]
        /// property. They should be taken from here rather than built with new, which would leave
        /// that property null and make their first call throw.
        /// </summary>
        public static TrackScanService TrackScanService => GetService<TrackScanService>();
        public static TrackSysService TrackSysService => GetService<TrackSysService>();
        public static TrackTemplateService TrackTemplateService => GetService<TrackTemplateService>();
        #endregion
    }
}
