/*
 * Stores and loads purchaser settings from three kinds of storage: per-user product feature prices
 * and preset volumes in the LiteDB "ProdcutFeatures" collection, named string settings in the
 * local "PurchaserConfig" collection behind a static in-memory cache, and JSON or plain values
 * handed to GBiz.DataConfigService. Stock settings instead go through the injected
 * PurchaserConfigHttpService, whose responses are checked step by step before being mapped to view
 * objects. GetWarning and GetClearingMode copy values found in older LiteDB collections into
 * DataConfigService on first read and then delete the old records. Several getters fill in
 * defaults when nothing is stored; GetPrinter also saves its default, while the lock-screen and
 * order-display getters do not. SetConfigValue updates a cached entry in place and leaves uncached
 * names to be loaded from the database on their next GetConfigValue.
 */
using SeldaTro.Model.Lite;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote.Settings;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using Newtonsoft.Json;

namespace SeldaTro.Service
{
    /// <summary>
    /// The only state shared between instances is the static configCaches dictionary, so every
    /// instance sees the same cached config values.
    /// </summary>
    [InjectService]
    public class PurchaserConfigService
    {
        /// <summary>
        /// Only SaveStockConfig and GetStockConfig use this; every other method works from local
        /// LiteDB collections or GBiz services.
        /// </summary>
        [InjectProperty]
        public PurchaserConfigHttpService PurchaserConfigHttpService { get; set; }

        /// <summary>
        /// 保存商品配置
        /// </summary>
        public BizVo SaveFeatureConfigData(string configTypeValue, string productId, List<ProductFeatureConfigDataVo> productFeatureVoList)
        {
            // Session values are read once up front so every record inserted in the loop carries
            // the same user and purchaser.
            string purchaserId = LocalSession.PurchaserId;
            string username = LocalSession.Username;

            using (LiteDatabase liteDatabase = DbCenterUtils.Open())
            {
                // Records are keyed by username, product id and feature id together, so the same
                // feature of the same product is kept separately for each user.
                var liteCollection = liteDatabase.GetCollection<ProductFeatureLite>("ProdcutFeatures");

                foreach (var productFeatureVo in productFeatureVoList)
                {
                    string featureId = productFeatureVo.Id;
                    // FindOne returns the first match or null; null leads to inserting a new
                    // record for this key.
                    var productFeatureLite = liteCollection.FindOne(x => x.Username == username && x.ProductId == productId  && x.FeatureId == featureId);
                    if (productFeatureLite == null)
                    {
                        productFeatureLite = new ProductFeatureLite();
                        productFeatureLite.Id = ObjectId.NewObjectId();
                        productFeatureLite.Username = username;
                        productFeatureLite.FeatureId = featureId;
                        productFeatureLite.ProductId = productId;
                        productFeatureLite.PurchaserId = purchaserId;
                        // configTypeValue picks exactly one price field to copy from the view
                        // object; for example "rank" copies RankDifferPrice and leaves the fixed
                        // and last-price fields untouched. Any other value inserts a record
                        // holding only its key fields.
                        if (configTypeValue == "fix")
                        {
                            productFeatureLite.PresetFixSinglePrice = productFeatureVo.FixSinglePrice;
                        } else if (configTypeValue == "rank")
                        {
                            productFeatureLite.PresetRankDifferPrice = productFeatureVo.RankDifferPrice;
                        } else if (configTypeValue == "collectUnitPrice")
                        {
                            productFeatureLite.LastCollectUnitPrice = productFeatureVo.LastCollectUnitPrice;
                        } else if (configTypeValue == "saleUnitPrice")
                        {
                            productFeatureLite.LastSaleUnitPrice = productFeatureVo.LastSaleUnitPrice;
                        }
                        
                        liteCollection.Insert(productFeatureLite);
                    }
                    else
                    {
                        // Same four-way choice as the insert branch; an unrecognised
                        // configTypeValue still reaches Update, writing the record back unchanged.
                        if (configTypeValue == "fix")
                        {
                            productFeatureLite.PresetFixSinglePrice = productFeatureVo.FixSinglePrice;
                        }
                        else if (configTypeValue == "rank")
                        {
                            productFeatureLite.PresetRankDifferPrice = productFeatureVo.RankDifferPrice;
                        }
                        else if (configTypeValue == "collectUnitPrice")
                        {
                            productFeatureLite.LastCollectUnitPrice = productFeatureVo.LastCollectUnitPrice;
                        }
                        else if (configTypeValue == "saleUnitPrice")
                        {
                            productFeatureLite.LastSaleUnitPrice = productFeatureVo.LastSaleUnitPrice;
                        }
                        // The object written back was loaded from the same collection, so fields
                        // not chosen above keep their stored values.
                        liteCollection.Update(productFeatureLite);
                    }
                }
            }
            // Success is returned for any list; an empty list opens the database and writes
            // nothing.
            return BizVo.Success();
        }

        /// <summary>
        /// 获取商品配置
        /// </summary>
        public BizVo<List<ProductFeatureConfigDataVo>> GetFeatureConfigData()
        {

            string username = LocalSession.Username;
            // This default-data setting decides below whether last prices are returned; it is read
            // before the database is opened.
            DataConfigDefaultDataVo dataConfigDefaultData = GBiz.DataConfigService.GetDefaultData().Data;
            List<ProductFeatureConfigDataVo> productFeatureVoList = new List<ProductFeatureConfigDataVo>();
            using (LiteDatabase liteDatabase = DbCenterUtils.Open())
            {
                var liteCollection = liteDatabase.GetCollection<ProductFeatureLite>("ProdcutFeatures");
                //当前的特征表中已经设置的id集合
                List<ProductFeatureLite> productFeatureLiteList = liteCollection.Find(x => x.Username == username).ToList();
                // Every record of the current user is returned, across all products; each item
                // carries its product id so callers can tell them apart.
                if (productFeatureLiteList != null && productFeatureLiteList.Count > 0)
                {
                    foreach (ProductFeatureLite item in productFeatureLiteList)
                    {
                        ProductFeatureConfigDataVo productFeatureVo = new ProductFeatureConfigDataVo();
                        // The view's Id carries the feature id, not the record's ObjectId,
                        // matching how SaveFeatureConfigData and SavePrepareSingleVolume look
                        // records up by productFeatureVo.Id.
                        productFeatureVo.Id = item.FeatureId;
                        productFeatureVo.Username = item.Username;
                        productFeatureVo.PurchaserId = item.PurchaserId;
                        productFeatureVo.ProductId = item.ProductId;
                        productFeatureVo.FixSinglePrice = item.PresetFixSinglePrice;
                        productFeatureVo.RankDifferPrice = item.PresetRankDifferPrice;
                        // The stored PresetSingleVolume is exposed as PrepareSingleVolume, the
                        // same field SavePrepareSingleVolume reads when writing it.
                        productFeatureVo.PrepareSingleVolume = item.PresetSingleVolume;
                        // Last collect and sale prices are returned only when the default unit
                        // price setting equals DEFAULT_LAST_DATA; with any other value they are
                        // nulled in the result while the database keeps them.
                        if (dataConfigDefaultData.DefaultUnitPriceId == "DEFAULT_LAST_DATA")
                        {
                            productFeatureVo.LastCollectUnitPrice = item.LastCollectUnitPrice;
                            productFeatureVo.LastSaleUnitPrice = item.LastSaleUnitPrice;
						}
						else
						{
                            productFeatureVo.LastCollectUnitPrice = null;
                            productFeatureVo.LastSaleUnitPrice = null;
						}
                        productFeatureVoList.Add(productFeatureVo);

                    }
                }
            }
            // An empty list, not null, is returned when the user has no records.
            return BizVo.Success<List<ProductFeatureConfigDataVo>>(productFeatureVoList);
        }

        /// <summary>
        /// 保存预设预装量
        /// </summary>
        /// <param name="productFeatureVoList"></param>
        public BizVo SavePrepareSingleVolume(string productId ,List<ProductFeatureConfigDataVo> productFeatureVoList)
        {
            // Follows the same find-or-insert pattern as SaveFeatureConfigData but writes only the
            // preset volume, so prices saved there are kept on existing records.
            string purchaserId = LocalSession.PurchaserId;
            string username = LocalSession.Username;

            using (LiteDatabase liteDatabase = DbCenterUtils.Open())
            {
                var liteCollection = liteDatabase.GetCollection<ProductFeatureLite>("ProdcutFeatures");

                foreach (var productFeatureVo in productFeatureVoList)
                {
                    // The match is again on username, product and feature, with the feature id
                    // taken from the view object's Id.
                    var productFeatureLite = liteCollection.FindOne(x => x.Username == username && x.ProductId == productId && x.FeatureId == productFeatureVo.Id);
                    if (productFeatureLite == null)
                    {
                        productFeatureLite = new ProductFeatureLite();
                        productFeatureLite.Id = ObjectId.NewObjectId();
                        productFeatureLite.Username = username;
                        productFeatureLite.FeatureId = productFeatureVo.Id;
                        productFeatureLite.ProductId = productId;
                        productFeatureLite.PurchaserId = purchaserId;
                        // A newly inserted record holds only its keys and the preset volume; its
                        // price fields keep their defaults until SaveFeatureConfigData sets them.
                        productFeatureLite.PresetSingleVolume = productFeatureVo.PrepareSingleVolume;
                        liteCollection.Insert(productFeatureLite);
                    }
                    else
                    {
                        productFeatureLite.PresetSingleVolume = productFeatureVo.PrepareSingleVolume;
                        liteCollection.Update(productFeatureLite);
                    }
                }
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 获取预警
        /// </summary>
        public BizVo<PurchaserConfigWarningVo> GetWarning()
        {
            // The Warning entry in DataConfigService is read first; the LiteDB WarningConfig
            // collection below is read only when this entry is blank or deserializes to null.
            string configValue = GBiz.DataConfigService.GetDataConfigValue("Warning");
            PurchaserConfigWarningVo purchaserConfigWarningVo = null;
            if (!string.IsNullOrWhiteSpace(configValue))
            {
                purchaserConfigWarningVo = JsonConvert.DeserializeObject<PurchaserConfigWarningVo>(configValue);
            }
            // Legacy path: copy the purchaser's old record into a new view object, then delete the
            // purchaser's old records whether or not one was found.
            if (purchaserConfigWarningVo == null)
            {
                //获取预警配置数据，以前老的数据

                using (LiteDatabase liteDatabase = DbCenterUtils.Open())
                {
                    var liteCollection = liteDatabase.GetCollection<WarningConfigLite>("WarningConfig");
                    string purchaserId = LocalSession.PurchaserId;
                    // FindOne takes the first record for the purchaser, while DeleteMany
                    // afterwards removes every record for it, so any others are dropped unread.
                    WarningConfigLite warningConfigLite = liteCollection.FindOne(x => x.PurchaserId == purchaserId);

                    if (warningConfigLite != null)
                    {
                        purchaserConfigWarningVo = new PurchaserConfigWarningVo();
                        purchaserConfigWarningVo.AmountWarning = warningConfigLite.AmountWarning;
                        purchaserConfigWarningVo.PriceWarning = warningConfigLite.PriceWarning;
                        purchaserConfigWarningVo.VolumeWarning = warningConfigLite.VolumeWarning;
                        purchaserConfigWarningVo.RemnantVolumeWarning = warningConfigLite.RemnantVolumeWarning;
                    }

                    //删除老的数据
                    liteCollection.DeleteMany(x => x.PurchaserId == purchaserId);

                }

                //保存到服务器
                if (purchaserConfigWarningVo != null)
                {
                    // The copied value is written back as JSON so the next call takes the first
                    // path above; if no legacy record existed nothing is written and null is
                    // returned inside a success result.
                    configValue = JsonConvert.SerializeObject(purchaserConfigWarningVo);
                    GBiz.DataConfigService.SetDataConfig("Warning", configValue);
                }
            }

            return BizVo.Success<PurchaserConfigWarningVo>(purchaserConfigWarningVo);
        }

        /// <summary>
        /// 保存预警
        /// </summary>
        /// <param name="amountWarning"></param>
        /// <param name="priceWarning"></param>
        /// <param name="volumeWarning"></param>
        /// <param name="remnantVolumeWarning"></param>
        public BizVo SaveWarning(string amountWarning,string priceWarning,string volumeWarning,string remnantVolumeWarning)
        {
            // All four thresholds are replaced together; passing null for one stores null in the
            // JSON rather than keeping its earlier value.
            PurchaserConfigWarningVo purchaserConfigWarningVo = new PurchaserConfigWarningVo();
            purchaserConfigWarningVo.AmountWarning = amountWarning;
            purchaserConfigWarningVo.PriceWarning = priceWarning;
            purchaserConfigWarningVo.VolumeWarning = volumeWarning;
            purchaserConfigWarningVo.RemnantVolumeWarning = remnantVolumeWarning;

            string configValue = JsonConvert.SerializeObject(purchaserConfigWarningVo);

            // Writes to the same Warning key GetWarning reads first, so after this call the legacy
            // collection is no longer consulted.
            GBiz.DataConfigService.SetDataConfig("Warning", configValue);
            
            return BizVo.Success();
        }

        public BizVo<string> GetOrderSettingRemain()
        {
            // Read through the cached GetConfigValue; a missing or blank value is reported as OFF.
            string configValue = GetConfigValue("order_display_remain");
            if (string.IsNullOrWhiteSpace(configValue))
            {
                configValue = "OFF";
            }
            return BizVo.Success<string>(configValue);
        }

        public BizVo SaveOrderSettingRemain(string configValue)
        {
            // The value is stored as given, with no check that it is ON or OFF.
            SetConfigValue("order_display_remain", configValue);
            return BizVo.Success();
        }

        public BizVo<string> GetOrderSettingCustomer()
        {
            // Same OFF default as GetOrderSettingRemain, under its own config name.
            string configValue = GetConfigValue("order_display_customer");
            if (string.IsNullOrWhiteSpace(configValue))
            {
                configValue = "OFF";
            }
            return BizVo.Success<string>(configValue);
        }

        public BizVo SaveOrderSettingCustomer(string configValue)
        {
            SetConfigValue("order_display_customer", configValue);
            return BizVo.Success();
        }


        /// <summary>
        /// Cache of PurchaserConfig values keyed only by config name and shared by all instances;
        /// GetConfigValue fills it on a database hit and SetConfigValue refreshes entries already
        /// in it. Names with no stored value are never cached, so every read of them opens the
        /// database.
        /// </summary>
        private static Dictionary<string,string> configCaches = new Dictionary<string, string>();

        public BizVo<PurchaserConfigPrinterVo> GetPrinter()
        {
            // Printer settings are stored as JSON in DataConfigService; only a blank value or one
            // that deserializes to null leads to building the default below.
            string configValue = GBiz.DataConfigService.GetDataConfigValue("PrinterInfo");
            PurchaserConfigPrinterVo purchaserConfigPrinterVo = null;
            if (!string.IsNullOrWhiteSpace(configValue))
            {
                purchaserConfigPrinterVo = JsonConvert.DeserializeObject<PurchaserConfigPrinterVo>(configValue);
            }
            if (purchaserConfigPrinterVo == null)
            {
                // Installed printer names come from GBiz.CommonService; the list may be null or
                // empty, which leaves printerName null.
                var printerPCs = GBiz.CommonService.GetPrinters().Data;
                //默认数据的生成
                purchaserConfigPrinterVo = new PurchaserConfigPrinterVo();
                string printerName = null;
                if (printerPCs != null && printerPCs.Count>0)
				{
					// Names are matched by substring in three tiers, 80160, then 80180, then 80,
					// and within a tier the first match in list order wins. For example with
					// printers A, B-80 and C-80180 the second tier picks C-80180 even though B-80
					// comes earlier.
					printerName = printerPCs.FirstOrDefault(x => x.Contains("80160"));
					if (string.IsNullOrWhiteSpace(printerName))
					{
						printerName = printerPCs.FirstOrDefault(x => x.Contains("80180"));
						if (string.IsNullOrWhiteSpace(printerName))
						{
							printerName = printerPCs.FirstOrDefault(x => x.Contains("80"));
						}
					}
				}
				// With no tiered match the first installed printer is used; with no printers at
				// all the name stays null and is still saved.
				if (string.IsNullOrWhiteSpace(printerName))
				{
					printerName = printerPCs?.FirstOrDefault();
				}
                // Only the small-printer fields are given defaults; other fields of the view
                // object keep their type defaults.
                purchaserConfigPrinterVo.SmallPrinterName = printerName;
                purchaserConfigPrinterVo.PrinterDriver = "SmallPrinter";
                purchaserConfigPrinterVo.SmallPrinterCount = 1;
                purchaserConfigPrinterVo.SmallPageType = 80;
                purchaserConfigPrinterVo.SmallLeftMargin = 0.0F;
                purchaserConfigPrinterVo.SmallTopMargin = 0.0F;
                purchaserConfigPrinterVo.SmallPrintAddressChecked = true;
                purchaserConfigPrinterVo.SmallPrintContactChecked = true;
                purchaserConfigPrinterVo.SmallPrintPhoneChecked = true;
                purchaserConfigPrinterVo.SmallSaveAndAutoPrintChecked = false;
                purchaserConfigPrinterVo.SmallPrintCompanyNameChecked = true;

                // The default is saved at once, so later calls read it back from DataConfigService
                // instead of probing printers again, keeping whatever name was found now.
                SavePrinter(purchaserConfigPrinterVo);
            }
            return BizVo.Success<PurchaserConfigPrinterVo>(purchaserConfigPrinterVo);
        }

        public BizVo SavePrinter(PurchaserConfigPrinterVo purchaserConfigPrinterVo)
        {
            // Replaces the whole PrinterInfo entry with the serialized object, so every field is
            // saved with its current value on the argument.
            GBiz.DataConfigService.SetDataConfig("PrinterInfo", JsonConvert.SerializeObject(purchaserConfigPrinterVo));
            return BizVo.Success();
        }

        /// <summary>
        /// 获取锁屏时间
        /// </summary>
        /// <returns></returns>
        public BizVo<PurchaserConfigLockScreenVo> GetLockScreen()
        {
            //获取配置
            string configValue = GetConfigValue("lock_screen_timeout");
            // Lock screen settings use the local PurchaserConfig store through the cache, unlike
            // the printer and warning settings.
            PurchaserConfigLockScreenVo purchaserConfigLockScreenVo = null;
			if (!string.IsNullOrWhiteSpace(configValue))
			{
				purchaserConfigLockScreenVo = JsonConvert.DeserializeObject<PurchaserConfigLockScreenVo>(configValue);
			}

            // The default of TimeType 1 and Timeout 0 is returned but not saved, so it is rebuilt
            // on every call until SaveLockScreen runs.
            if (purchaserConfigLockScreenVo == null)
            {
                //需要初始化
                purchaserConfigLockScreenVo = new PurchaserConfigLockScreenVo();
                purchaserConfigLockScreenVo.Timeout = 0;
                purchaserConfigLockScreenVo.TimeType = 1;   //1表示永不锁屏
            }
            return BizVo.Success<PurchaserConfigLockScreenVo>(purchaserConfigLockScreenVo);
        }

        /// <summary>
        /// 设置锁屏
        /// </summary>
        /// <param name="timeType"></param>
        /// <param name="timeout"></param>
        public BizVo SaveLockScreen(int timeType,int timeout)
        {
            // The pair is stored as one JSON value under lock_screen_timeout, the same key and
            // shape GetLockScreen deserializes.
            PurchaserConfigLockScreenVo purchaserConfigLockScreenVo = new PurchaserConfigLockScreenVo();
            purchaserConfigLockScreenVo.TimeType = timeType;
            purchaserConfigLockScreenVo.Timeout = timeout;
            //保存
            SetConfigValue("lock_screen_timeout", JsonConvert.SerializeObject(purchaserConfigLockScreenVo));
            return BizVo.Success();
        }

        /// <summary>
        /// Sends the stock settings to the server and turns the response into a BizVo; the time
        /// strings are passed through without parsing.
        /// </summary>
        public BizVo SaveStockConfig(int modeType, int nearTimeType, string configStartTime, string configEndTime)
        {
            PurchaserConfigStockSaveReqRO purchaserConfigStockSaveReqRO = new PurchaserConfigStockSaveReqRO();
            purchaserConfigStockSaveReqRO.ModeType = modeType;
            purchaserConfigStockSaveReqRO.NearTimeType = nearTimeType;
            purchaserConfigStockSaveReqRO.ConfigStartTime = configStartTime;
            purchaserConfigStockSaveReqRO.ConfigEndTime = configEndTime;
            // Checks run in order from transport to business result, each guarding a dereference
            // in the next: a null response gives code 1500, a non-200 status a generic failure, a
            // null body an invalid-data failure, and a body code other than 1000 returns the
            // server's own code and Mistake text.
            RemoteResponse<HttpRemote> httpResponse = PurchaserConfigHttpService.SaveStockConfig(purchaserConfigStockSaveReqRO);
            // 网络状态异常
            if (httpResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            // 服务器状态异常
            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            // 无效数据
            HttpRemote curRespBody = httpResponse.Body;
            if (curRespBody == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            // 业务异常
            if (curRespBody.Code != 1000)
            {
                return BizVo.Failure(curRespBody.Code, curRespBody.Mistake);
            }
            return BizVo.Success();
        }

        public BizVo<PurchaserConfigStockVo> GetStockConfig()
        {
            // Same check order as SaveStockConfig, plus a final check that Data is present before
            // it is copied.
            RemoteResponse<HttpRemote<PurchaserConfigStockRespRO>> httpResponse = PurchaserConfigHttpService.GetStockConfig();
            // 网络状态异常
            if (httpResponse == null)
            {
                return BizVo.Failure<PurchaserConfigStockVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            // 服务器状态异常
            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<PurchaserConfigStockVo>("服务器发生错了");
            }
            // 无效数据
            HttpRemote<PurchaserConfigStockRespRO> curRespBody = httpResponse.Body;
            if (curRespBody == null)
            {
                return BizVo.Failure<PurchaserConfigStockVo>("服务器发生错了,原因：无效数据");
            }
            // 业务异常
            if (curRespBody.Code != 1000)
            {
                return BizVo.Failure<PurchaserConfigStockVo>(curRespBody.Code, curRespBody.Mistake);
            }
            // 无效数据
            if (curRespBody.Data == null)
            {
                return BizVo.Failure<PurchaserConfigStockVo>("服务器发生错了,原因：无效数据");
            }
            PurchaserConfigStockRespRO respRo = curRespBody.Data;
            // Copies six fields from the response; UsedStartTime and UsedEndTime appear only here
            // and are not part of the save request.
            PurchaserConfigStockVo purchaserConfigStockVo = new PurchaserConfigStockVo();
            purchaserConfigStockVo.ModeType = respRo.ModeType;
            purchaserConfigStockVo.NearTimeType = respRo.NearTimeType;
            purchaserConfigStockVo.ConfigEndTime = respRo.ConfigEndTime;
            purchaserConfigStockVo.ConfigStartTime = respRo.ConfigStartTime;
            purchaserConfigStockVo.UsedStartTime = respRo.UsedStartTime;
            purchaserConfigStockVo.UsedEndTime = respRo.UsedEndTime;
            return BizVo.Success<PurchaserConfigStockVo>(purchaserConfigStockVo);
        }

        /// <summary>
        /// 获取结算模式
        /// </summary>
        /// <returns></returns>
        public BizVo<int> GetClearingMode()
        {
            // payment stays 0 when neither the config entry nor a legacy record exists; that 0 is
            // returned but not saved, so the legacy collection is checked again on the next call.
            int payment = 0;
            string configValue = GBiz.DataConfigService.GetDataConfigValue("ClearMode");
			if (string.IsNullOrWhiteSpace(configValue))
			{
                //数据的转储
				
				using (LiteDatabase liteDatabase = DbCenterUtils.Open())
				{
					var liteCollection = liteDatabase.GetCollection<ClearModeLite>("ClearModeConfig");
					string purchaserId = LocalSession.PurchaserId;
					// A legacy record is written to ClearMode through SaveClearingMode before the
					// old records are deleted, so the value is in the new store before the old one
					// is removed.
					ClearModeLite clearModeLite = liteCollection.FindOne(x => x.PurchaserId == purchaserId);

					if (clearModeLite != null)
					{
						payment = clearModeLite.Payment;
                        SaveClearingMode(payment);

						//删除老的数据
						liteCollection.DeleteMany(x => x.PurchaserId == purchaserId);
					}
				}
			} else
			{
                // The stored string is parsed with Convert.ToInt32, which throws on text that is
                // not an integer; SaveClearingMode writes an integer string, e.g. 2 becomes "2".
                payment = Convert.ToInt32(configValue);
			}
            return BizVo.Success<int>(payment);
        }

        /// <summary>
        /// 保存结算模式
        /// </summary>
        /// <param name="payment"></param>
        /// <returns></returns>
        public BizVo SaveClearingMode(int payment)
        {
            // Stored as a decimal string so GetClearingMode can parse it back.
            GBiz.DataConfigService.SetDataConfig("ClearMode",Convert.ToString(payment));
            return BizVo.Success();
        }

        /// <summary>
        /// 是否需要在收购单开单界面上方展示库余信息
        /// </summary>
        /// <returns></returns>
        public bool IsOpenOrderDisplayRemain()
        {
            // Compares with exactly ON, case-sensitive; the OFF default from GetOrderSettingRemain
            // and any other value give false.
            var configValue = GetOrderSettingRemain().Data;
            return configValue == "ON";
        }
        /// <summary>
        /// 是否需要展示收购单界面展示客户信息
        /// </summary>
        /// <returns></returns>
        public bool IsOpenOrderDisplayCustomer()
        {
            // Same exact ON comparison, against the customer display setting.
            var configValue = GetOrderSettingCustomer().Data;
            return configValue == "ON";
        }
        /// <summary>
        /// Returns a PurchaserConfig value from the static cache or, on a miss, from the database,
        /// caching only values that exist. Lookups are by config name alone, with no user or
        /// purchaser in the query.
        /// </summary>
        public string GetConfigValue(string configName)
        {
            if (configCaches.ContainsKey(configName))
            {
                return configCaches[configName];
            }
			using (LiteDatabase liteDatabase = DbCenterUtils.Open())
			{
				var liteCollection = liteDatabase.GetCollection<PurchaserConfigLite>("PurchaserConfig");
				PurchaserConfigLite configLite = liteCollection.FindOne(x => x.ConfigName == configName);

				if (configLite != null)
				{
                    // Add is reached only after ContainsKey was false above, so the key is new to
                    // the cache here.
                    configCaches.Add(configName, configLite.ConfigValue);
					return configLite.ConfigValue;
				}
			}
			// Null means no record exists; the getters above treat it like a blank value and fall
			// back to their defaults.
			return null;
        }


        /// <summary>
        /// Upserts a PurchaserConfig record by name, then updates the cache only if the name is
        /// already in it.
        /// </summary>
        public BizVo SetConfigValue(string configName,string configValue)
        {
			using (LiteDatabase liteDatabase = DbCenterUtils.Open())
			{
				var liteCollection = liteDatabase.GetCollection<PurchaserConfigLite>("PurchaserConfig");
				PurchaserConfigLite configLite = liteCollection.FindOne(x => x.ConfigName == configName);

                if (configLite != null)
				{
					configLite.ConfigValue = configValue;
					// The record found by name is written back with ConfigName unchanged, so later
					// lookups by the same name still find it.
					liteCollection.Update(configLite);
				}
                else
                {
                    configLite = new PurchaserConfigLite();
                    configLite.ConfigName = configName;
                    configLite.ConfigValue = configValue;
                    // A new record is created only when no record with this name was found, so
                    // this method keeps at most one record per name.
                    liteCollection.Insert(configLite);
                }
			}
            //刷新缓存
            if (configCaches.ContainsKey(configName))
            {
                // Uncached names are left out of the cache; their next GetConfigValue reads the
                // value just written from the database.
                configCaches[configName] = configValue;
            }
            return BizVo.Success();
		}
    }
}
