namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Each default is stored as an Id string, not as the entity itself. Payee and payer accounts
    /// are kept as two separate defaults.
    /// </summary>
    public class DataConfigDefaultDataVo
    {
        /// <summary>
        /// 默认货品
        /// </summary>
        public string DefaultProductId { get; set; }

        /// <summary>
        /// 默认的交易方式
        /// </summary>
        public string DefaultUnitPriceId { get; set; }

        /// <summary>
        /// 货款账户
        /// </summary>
        public string DefaultPayeeAccountId { get; set; }

        /// <summary>
        /// 付费账户
        /// </summary>
        public string DefaultPayAccountId { get; set; }

        /// <summary>
        /// 默认的供应商
        /// </summary>
        public string DefaultShipperId { get; set; }
    }

    /// <summary>
    /// Screen-lock rule. Timeout is in minutes, so 90 means one and a half hours. TimeType chooses
    /// among the three listed modes.
    /// </summary>
    public class PurchaserConfigLockScreenVo
    {
        /// <summary>
        /// 锁定类型 1 不需要验证 2：根据日期时段验证 3：根据工作时长验证
        /// </summary>
        public int TimeType { get; set; }

        /// <summary>
        /// 超时时长，单位分钟
        /// </summary>
        public int Timeout { get; set; }
    }

    /// <summary>
    /// Printer settings. The margins are nullable floats, so an unset margin stays distinct from 0.
    /// Copies and page width are plain ints, and the Checked flags are bool, unlike the int flags
    /// elsewhere.
    /// </summary>
    public class PurchaserConfigPrinterVo { 
        /// <summary>
        /// 打印机驱动程序
        /// </summary>
        public string PrinterDriver { get; set; }

        /// <summary>
        /// 小票打印机名称
        /// </summary>
        public string SmallPrinterName { get; set; }

        /// <summary>
        /// 标签打印机名称
        /// </summary>
        public string MarkPrinterName { get; set; }

        /// <summary>
        /// 小票打印类型
        /// 1：打印预览
        /// 2：小票
        /// </summary>
        public int SmallPageType { get; set; }

        /// <summary>
        /// 标签宽度
        /// </summary>
        public int MarkPageWidth { get; set; }

        /// <summary>
        /// 小票打印份数
        /// </summary>
        public int SmallPrinterCount { get; set; }
        
        /// <summary>
        /// 打印票据后自动新增
        /// </summary>
        public bool SmallSaveAndAutoPrintChecked { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public bool SmallPrintCompanyNameChecked { get; set; }

        /// <summary>
        /// 打印联系人
        /// </summary>
        public bool SmallPrintContactChecked { get; set; }

        /// <summary>
        /// 打印联系电话
        /// </summary>
        public bool SmallPrintPhoneChecked { get; set; }

        /// <summary>
        /// 打印公司地址
        /// </summary>
        public bool SmallPrintAddressChecked { get; set; }

        /// <summary>
        /// 打印乐单备注
        /// </summary>
        public bool SmallPrintOrderRemarkChecked { get; set; }


        /// <summary>
        /// 上边距
        /// </summary>
        public float? SmallTopMargin { get; set; }
       

        /// <summary>
        /// 左边距
        /// </summary>
        public float? SmallLeftMargin { get; set; }

    }

    /// <summary>
    /// Stock-count settings. ModeType and NearTimeType are nullable, so an unset mode is distinct
    /// from every listed value. Config times hold only HH:mm, while the used times carry a full
    /// date and time.
    /// </summary>
    public class PurchaserConfigStockVo
    {
        /// <summary>
        /// 库存盘点模式：1、按仓库；2、按最近操作时间；3、按配置时间
        /// </summary>
        public int? ModeType { get; set; }

        /// <summary>
        /// 最近操作时间段:1、当天；2、最近n天
        /// </summary>
        public int? NearTimeType { get; set; }

        /// <summary>
        /// 配置开始时间：格式：HH:mm
        /// </summary>
        public string ConfigStartTime { get; set; }

        /// <summary>
        /// 配置结束时间：格式：HH:mm
        /// </summary>
        public string ConfigEndTime { get; set; }

        /// <summary>
        /// 最后使用的开始时间：格式：yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string UsedStartTime { get; set; }

        /// <summary>
        /// 最后使用的结束时间：格式：yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string UsedEndTime { get; set; }
    }

    /// <summary>
    /// Warning thresholds as strings. WarnConfigVo holds the same four as long, decimal, double and
    /// double, so each string converts to the matching type there.
    /// </summary>
    public class PurchaserConfigWarningVo {
        /// <summary>
        /// 库存数量
        /// </summary>
        public string AmountWarning { get; set; }

        /// <summary>
        /// 销售单价
        /// </summary>
        public string PriceWarning { get; set; }

        /// <summary>
        /// 规格体积
        /// </summary>
        public string VolumeWarning { get; set; }

        /// <summary>
        /// 累计销售体积
        /// </summary>
        public string RemnantVolumeWarning { get; set; }

    }

    /// <summary>
    /// Typed warning thresholds: amount as long, price as decimal, the two volumes as double.
    /// </summary>
    public class WarnConfigVo
    {
        /// <summary>
        /// 库存数量
        /// </summary>
        public long AmountWarning { get; set; }

        /// <summary>
        /// 销售单价
        /// </summary>
        public decimal PriceWarning { get; set; }

        /// <summary>
        /// 规格体积
        /// </summary>
        public double VolumeWarning { get; set; }

        /// <summary>
        /// 累计销售体积
        /// </summary>
        public double RemnantVolumeWarning { get; set; }
    }
}
