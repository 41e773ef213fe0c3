/*
 * Keeps per-user settings as name/value records in the LiteDB collection "DataConfig", each record
 * found by the pair of setting name and username. On top of that store it offers "last used or
 * fixed default" choices for the purchase, sale, stock, expense and tally screens. Every getter
 * first loads the default-choices record kept under "DefaultConfigData". When the relevant field
 * holds the marker "DEFAULT_LAST_DATA", the getter returns the value remembered under its own key;
 * otherwise it returns the field itself as a fixed id. Each setter writes its remembered value
 * only while that marker is set. Overloads without a username take it from LocalSession.AuthUser.
 */
using SeldaTro.Model.Lite;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Utils;
using LiteDB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 数据配置服务
    /// </summary>
    [InjectService]
    public class DataConfigService
    {

        /// <summary>
        /// 获取收购管理默认最后使用的产品id
        /// </summary>
        /// <returns></returns>
        public String GetCollectLastProductId()
        {
            // GetDefaultData does not hand back null data: when no record is stored, it builds the
            // built-in defaults and persists them. So the first call for a new user also writes a
            // record.
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            // Example: with the built-in defaults, DefaultProductId is "DEFAULT_LAST_DATA", so
            // this returns whatever was last saved under "UsedCollectProduct". It returns null if
            // no product was ever saved for this user.
            if (dataConfigDefaultData.DefaultProductId == "DEFAULT_LAST_DATA")
            {
                return GetDataConfigValue("UsedCollectProduct");
            }
            // Any other value is a fixed id chosen through SaveDefaultData, and it takes
            // precedence over the remembered one.
            return dataConfigDefaultData.DefaultProductId;
        }

        /// <summary>
        /// 保存收购管理最后使用的产品id
        /// </summary>
        /// <param name="productId">产品id</param>
        public void SetCollectLastProductId(string productId)
        {
            //当前配置为最后使用，则回写当前使用的货品
            if (GetDefaultData().Data.DefaultProductId == "DEFAULT_LAST_DATA")
            {
                // Purchase and sale remember their products separately ("UsedCollectProduct" and
                // "UsedSaleProduct"), though both follow the same DefaultProductId switch.
                SetDataConfig("UsedCollectProduct", productId);
            }
        }

        /// <summary>
        /// 获取收购管理最后使用的结算账户id或者默认结算账户id
        /// </summary>
        /// <returns></returns>
        public String GetCollectLastAccountId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            // DefaultPayAccountId is the one switch for the purchase, stock-in, stock-out,
            // expense-expend and tally-payer account lookups. Each of them has its own remembered
            // key, but a fixed id stored here applies to all of them at once.
            if (dataConfigDefaultData.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                return GetDataConfigValue("UsedCollectAccount");
            }
            return dataConfigDefaultData.DefaultPayAccountId;
        }

        /// <summary>
        /// 保存收购管理最后使用的结算账户
        /// </summary>
        /// <param name="accountId">结算账户Id</param>
        public void SetCollectLastAccountId(string accountId)
        {
            //当前配置为最后使用，则回写当前使用的结算账户
            if (GetDefaultData().Data.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                // Skipped while a fixed pay account is configured, so the remembered value stays
                // as it was before the switch.
                SetDataConfig("UsedCollectAccount", accountId);
            }
        }

        /// <summary>
        /// 获取收购管理最后使用的供应商id或者默认供应商id
        /// </summary>
        /// <returns></returns>
        public String GetCollectLastShipperId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            // DefaultShipperId is shared by the purchase supplier lookup and the sale customer
            // lookup below.
            if (dataConfigDefaultData.DefaultShipperId == "DEFAULT_LAST_DATA")
            {
                return GetDataConfigValue("UsedCollectShipper");
            }
            return dataConfigDefaultData.DefaultShipperId;
        }

        /// <summary>
        /// 保存收购管理最后使用的供应商
        /// </summary>
        /// <param name="shipperId">供应商Id</param>
        public void SetCollectLastShipperId(string shipperId)
        {
            if (GetDefaultData().Data.DefaultShipperId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedCollectShipper", shipperId);
            }
        }

        /// <summary>
        /// 保存收购管理最后使用的单价配置对象
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="productFeatureConfigDataVoList">产品规格配置数据</param>
        public void SetCollectLastUnitPrice(string productId, List<ProductFeatureConfigDataVo> productFeatureConfigDataVoList)
        {
            //当前配置为最后使用
            if (GetDefaultData().Data.DefaultUnitPriceId == "DEFAULT_LAST_DATA")
            {
                // Unit prices are not stored in this collection; they go to PurchaserConfigService
                // per product under "collectUnitPrice". The built-in default for
                // DefaultUnitPriceId is "DEFAULT_NONE_DATA", so nothing is saved until
                // SaveDefaultData stores the last-used marker for unit price.
                GBiz.PurchaserConfigService.SaveFeatureConfigData("collectUnitPrice", productId, productFeatureConfigDataVoList);
            }
        }

        /// <summary>
        /// 获取入库服务费最后使用的结算账户id或者默认结算账户id
        /// </summary>
        /// <returns></returns>
        public String GetStockInLastAccountId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            if (dataConfigDefaultData.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                // Stock-in reads the same pay-account switch as purchase but has its own
                // remembered key, so the two screens can remember different accounts.
                return GetDataConfigValue("UsedStockInAccount");
            }
            return dataConfigDefaultData.DefaultPayAccountId;
        }

        /// <summary>
        /// 保存入库服务费最后使用的结算账户
        /// </summary>
        /// <param name="accountId">结算账户Id</param>
        public void SetStockInLastAccountId(string accountId)
        {
            //当前配置为最后使用，则回写当前使用的结算账户
            if (GetDefaultData().Data.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedStockInAccount", accountId);
            }
        }

        /// <summary>
        /// 获取出库服务费最后使用的结算账户id或者默认结算账户id
        /// </summary>
        /// <returns></returns>
        public String GetStockOutLastAccountId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            if (dataConfigDefaultData.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                // Same switch and pattern as stock-in, under the separate key
                // "UsedStockOutAccount".
                return GetDataConfigValue("UsedStockOutAccount");
            }
            return dataConfigDefaultData.DefaultPayAccountId;
        }

        /// <summary>
        /// 保存出库服务费最后使用的结算账户
        /// </summary>
        /// <param name="accountId">结算账户Id</param>
        public void SetStockOutLastAccountId(string accountId)
        {
            //当前配置为最后使用，则回写当前使用的结算账户
            if (GetDefaultData().Data.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedStockOutAccount", accountId);
            }
        }

        /// <summary>
        /// 获取销售管理默认最后使用的产品id或者默认的产品Id
        /// 原：获取销售管理最后使用的产品id
        /// </summary>
        /// <returns></returns>
        public String GetSaleLastProductId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            if (dataConfigDefaultData.DefaultProductId == "DEFAULT_LAST_DATA")
            {
                // Sale has its own remembered product even though the purchase side shares the
                // DefaultProductId switch.
                return GetDataConfigValue("UsedSaleProduct");
            }
            return dataConfigDefaultData.DefaultProductId;
        }

        /// <summary>
        /// 保存销售管理最后使用的产品id
        /// </summary>
        /// <param name="productId">产品id</param>
        public void SetSaleLastProductId(string productId)
        {
            if (GetDefaultData().Data.DefaultProductId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedSaleProduct", productId);
            }
        }

        /// <summary>
        /// 获取销售管理最后使用的收款账户id或者默认收款账户id
        /// </summary>
        /// <returns></returns>
        public String GetSaleLastAccountId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            // DefaultPayeeAccountId is the switch for the sale, expense-income and tally-payee
            // account lookups.
            if (dataConfigDefaultData.DefaultPayeeAccountId == "DEFAULT_LAST_DATA")
            {
                return GetDataConfigValue("UsedSaleAccount");
            }
            return dataConfigDefaultData.DefaultPayeeAccountId;
        }

        /// <summary>
        /// 保存销售管理最后使用的收款账户
        /// </summary>
        /// <param name="accountId">结算账户Id</param>
        public void SetSaleLastAccountId(string accountId)
        {
            if (GetDefaultData().Data.DefaultPayeeAccountId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedSaleAccount", accountId);
            }
        }

        /// <summary>
        /// 获取销售管理最后使用的客户id或者默认客户id
        /// </summary>
        /// <returns></returns>
        public String GetSaleLastShipperId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            if (dataConfigDefaultData.DefaultShipperId == "DEFAULT_LAST_DATA")
            {
                return GetDataConfigValue("UsedSaleShipper");
            }
            return dataConfigDefaultData.DefaultShipperId;
        }

        /// <summary>
        /// 保存销售管理最后使用的客户
        /// </summary>
        /// <param name="shipperId">客户Id</param>
        public void SetSaleLastShipperId(string shipperId)
        {
            if (GetDefaultData().Data.DefaultShipperId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedSaleShipper", shipperId);
            }
        }

        /// <summary>
        /// 保存销售管理最后使用的单价配置对象
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="productFeatureConfigDataVoList">产品规格配置集合</param>
        public void SetSaleLastUnitPrice(string productId, List<ProductFeatureConfigDataVo> productFeatureConfigDataVoList)
        {
            if (GetDefaultData().Data.DefaultUnitPriceId == "DEFAULT_LAST_DATA")
            {
                // Sale counterpart of the purchase unit-price save, stored under "saleUnitPrice".
                // It is gated by the same DefaultUnitPriceId field.
                GBiz.PurchaserConfigService.SaveFeatureConfigData("saleUnitPrice", productId, productFeatureConfigDataVoList);
            }
        }

        /// <summary>
        /// 获取费用管理结算账户的id,选择收支对象
        /// 获取费用管理最后使用的收款账户id或者默认收款账户id
        /// </summary>
        /// <returns></returns>
        public String GetExpenseIncomeAccountId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            // Expense income uses the payee-account switch, while expense expend below uses the
            // pay-account switch.
            if (dataConfigDefaultData.DefaultPayeeAccountId == "DEFAULT_LAST_DATA")
            {
                return GetDataConfigValue("UsedExpenseIncomeAccount");
            }
            return dataConfigDefaultData.DefaultPayeeAccountId;
        }

        /// <summary>
        /// 保存费用管理最后使用的收款账户,选择收支对象
        /// </summary>
        /// <param name="accountId">结算账户Id</param>
        public void SetExpenseIncomeAccountId(string accountId)
        {
            if (GetDefaultData().Data.DefaultPayeeAccountId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedExpenseIncomeAccount", accountId);
            }
        }

        /// <summary>
        /// 获取费用管理结算账户的id,选择支出对象
        /// 获取费用管理最后使用的结算账户id或者默认结算账户id
        /// </summary>
        /// <returns></returns>
        public String GetExpenseExpendAccountId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            if (dataConfigDefaultData.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                return GetDataConfigValue("UsedExpenseExpendAccount");
            }
            return dataConfigDefaultData.DefaultPayAccountId;
        }

        /// <summary>
        /// 保存费用管理最后使用的收款账户,选择支出对象
        /// </summary>
        /// <param name="accountId">结算账户Id</param>
        public void SetExpenseExpendAccountId(string accountId)
        {
            if (GetDefaultData().Data.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedExpenseExpendAccount", accountId);
            }
        }

        /// <summary>
        /// 获取理货管理最后使用的收款账户id或者默认收款账户id
        /// </summary>
        /// <returns></returns>
        public String GetTallyPayeeAccountId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            if (dataConfigDefaultData.DefaultPayeeAccountId == "DEFAULT_LAST_DATA")
            {
                // Tally keeps separate remembered payee and payer accounts, each following its own
                // default field.
                return GetDataConfigValue("UsedTallyPayeeAccount");
            }
            return dataConfigDefaultData.DefaultPayeeAccountId;
        }

        /// <summary>
        /// 保存理货管理最后使用的收款账户id
        /// </summary>
        /// <param name="accountId">结算账户Id</param>
        public void SetTallyPayeeAccountId(string accountId)
        {
            if (GetDefaultData().Data.DefaultPayeeAccountId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedTallyPayeeAccount", accountId);
            }
        }

        /// <summary>
        /// 获取理货管理最后使用的付款账户id或者默认付款账户id
        /// </summary>
        /// <returns></returns>
        public String GetTallyPayerAccountId()
        {
            DataConfigDefaultDataVo dataConfigDefaultData = GetDefaultData().Data;
            if (dataConfigDefaultData.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                return GetDataConfigValue("UsedTallyPayerAccount");
            }
            return dataConfigDefaultData.DefaultPayAccountId;
        }

        /// <summary>
        /// 保存理货管理最后使用的付款账户id
        /// </summary>
        /// <param name="accountId">结算账户Id</param>
        public void SetTallyPayerAccountId(string accountId)
        {
            if (GetDefaultData().Data.DefaultPayAccountId == "DEFAULT_LAST_DATA")
            {
                SetDataConfig("UsedTallyPayerAccount", accountId);
            }
        }

        /// <summary>
        /// 保存默认配置数据
        /// </summary>
        /// <param name="defaultProductId">默认产品</param>
        /// <param name="defaultUnitPriceId">默认单价</param>
        /// <param name="defaultPayeeAccountId">默认收款账户</param>
        /// <param name="defaultPayAccountId">默认付款账户</param>
        /// <param name="defaultShipperId">默认供应商或客户</param>
        /// <returns></returns>
        public BizVo SaveDefaultData(string defaultProductId,string defaultUnitPriceId,string defaultPayeeAccountId, string defaultPayAccountId, String defaultShipperId)
        {
            // Builds a complete new record from the five arguments, with no merge against the
            // stored one. A null argument is stored as null, and a later getter then returns that
            // null as the fixed id, because null does not equal the marker.
            DataConfigDefaultDataVo dataConfigDefaultData = new DataConfigDefaultDataVo();
            dataConfigDefaultData.DefaultUnitPriceId = defaultUnitPriceId;
            dataConfigDefaultData.DefaultProductId = defaultProductId;
            dataConfigDefaultData.DefaultPayeeAccountId = defaultPayeeAccountId;
            dataConfigDefaultData.DefaultPayAccountId = defaultPayAccountId;
            dataConfigDefaultData.DefaultShipperId = defaultShipperId;
            string dataConfigDefaultDataJson = JsonConvert.SerializeObject(dataConfigDefaultData);
            // Overwrites the "DefaultConfigData" entry of the current user with the JSON text.
            // Later getters and setters pick up the new switches on their next call.
            SetDataConfig("DefaultConfigData", dataConfigDefaultDataJson);
            return BizVo.Success();
        }

        /// <summary>
        /// 获取默认配置数据
        /// </summary>
        /// <returns></returns>
        public BizVo<DataConfigDefaultDataVo> GetDefaultData()
        {
            String dataConfigValue = GetDataConfigValue("DefaultConfigData");
            DataConfigDefaultDataVo dataConfigDefaultData = null;
            // Blank or whitespace-only stored text is treated the same as a missing entry.
            if (!String.IsNullOrWhiteSpace(dataConfigValue))
            {
                // A stored JSON literal null also deserializes to null and falls into the
                // initialization below.
                dataConfigDefaultData = JsonConvert.DeserializeObject<DataConfigDefaultDataVo>(dataConfigValue);
            }
            //初始化默认配置
            if (dataConfigDefaultData == null)
            {
                // Built-in defaults: product, pay account, payee account and shipper follow the
                // last used value. Unit price starts at "DEFAULT_NONE_DATA", so the unit-price
                // setters write nothing until the user changes it.
                dataConfigDefaultData = new DataConfigDefaultDataVo();
                dataConfigDefaultData.DefaultProductId = "DEFAULT_LAST_DATA";
                dataConfigDefaultData.DefaultUnitPriceId = "DEFAULT_NONE_DATA";
                dataConfigDefaultData.DefaultPayAccountId = "DEFAULT_LAST_DATA";
                dataConfigDefaultData.DefaultPayeeAccountId = "DEFAULT_LAST_DATA";
                dataConfigDefaultData.DefaultShipperId = "DEFAULT_LAST_DATA";
                string dataConfigDefaultDataJson = JsonConvert.SerializeObject(dataConfigDefaultData);
                // Persisting the defaults here means later calls read the stored record instead of
                // rebuilding it.
                SetDataConfig("DefaultConfigData", dataConfigDefaultDataJson);
            }
            return BizVo.Success(dataConfigDefaultData);
        }

        /// <summary>
        /// Reads the printer settings of the current user as JSON from the "PrinterInfo" entry. It
        /// returns null when the entry is missing or its value is blank.
        /// </summary>
        public PurchaserConfigPrinterVo GetConfigPrinterInfo()
        {
            DataConfigLite configLite = GetDataConfig("PrinterInfo");
            if (configLite != null && !String.IsNullOrWhiteSpace(configLite.DataValue))
            {
                PurchaserConfigPrinterVo PurchaserConfigPrinterVo = JsonConvert.DeserializeObject<PurchaserConfigPrinterVo>(configLite.DataValue);
                return PurchaserConfigPrinterVo;
            }
            return null;
        }

        /// <summary>
        /// 设置配置数据
        /// </summary>
        /// <param name="dataName">配置键名</param>
        /// <param name="dataValue">配置内容</param>
        /// <returns></returns>
        public DataConfigLite SetDataConfig(String dataName, String dataValue)
        {
            AuthUserLite authUserLite = LocalSession.AuthUser;
            // Resolves the username from the current session and then takes the same upsert path
            // as an explicit username.
            return SetDataConfig(authUserLite.Username, dataName, dataValue);
        }

        /// <summary>
        /// 设置配置数据
        /// </summary>
        /// <param name="username">帐户名称</param>
        /// <param name="dataName">配置键名</param>
        /// <param name="dataValue">配置内容</param>
        /// <returns></returns>
        public DataConfigLite SetDataConfig(String username, String dataName, String dataValue)
        {
            // Stays 0 unless the update or insert reports success, and 0 turns into a null return.
            int result = 0;
            using (var db = DbCenterUtils.Open())
            {
                // Looks up by setting name and username together, so the same setting name is kept
                // independently for each user. FindOne gives the first match, or null when there
                // is none.
                ILiteCollection<DataConfigLite> dataConfigLiteLiteCollection = db.GetCollection<DataConfigLite>("DataConfig");
                //判断是存在还是不存在
                DataConfigLite dataConfigLite = dataConfigLiteLiteCollection
                    .FindOne(dv => dv.DataName == dataName && dv.Username == username);

                if (dataConfigLite != null)
                {
                    // An existing record keeps its Id and Username; only DataValue is replaced.
                    dataConfigLite.DataValue = dataValue;
                    // LiteDB's Update returns false when no document with that Id is found, which
                    // maps to result 0.
                    result = dataConfigLiteLiteCollection.Update(dataConfigLite) == true ? 1 : 0;

                }
                else
                {
                    dataConfigLite = new DataConfigLite();
                    // A new record gets its key from IdUtils.SimpleGuid.
                    dataConfigLite.Id = IdUtils.SimpleGuid();
                    dataConfigLite.DataName = dataName;
                    dataConfigLite.DataValue = dataValue;
                    dataConfigLite.Username = username;
                    // Insert returns the id of the stored document, so any non-null id counts as
                    // success.
                    result = dataConfigLiteLiteCollection.Insert(dataConfigLite) != null ? 1 : 0;
                }
                // Null signals a failed write. The callers in this class do not use the returned
                // record.
                if (result == 0) return null;
                return dataConfigLite;
            }
        }

        /// <summary>
        /// 获取配置数据
        /// </summary>
        /// <param name="dataName">配置键名</param>
        /// <returns></returns>
        public String GetDataConfigValue(String dataName)
        {
            AuthUserLite authUserLite = LocalSession.AuthUser;
            // Same session lookup as the SetDataConfig overload, then a read by username.
            return GetDataConfigValueByUsername(authUserLite.Username, dataName);
        }

        /// <summary>
        /// Returns the whole record (Id, Username, DataName, DataValue) instead of only the value.
        /// GetConfigPrinterInfo relies on this form.
        /// </summary>
        public DataConfigLite GetDataConfig(string dataName)
        {
            AuthUserLite authUserLite = LocalSession.AuthUser;
            return GetDataConfigByUsername(authUserLite.Username, dataName);
        }

        /// <summary>
        /// 获取配置数据
        /// </summary>
        /// <param name="username">帐户名称</param>
        /// <param name="dataName">配置键名</param>
        /// <returns></returns>
        public String GetDataConfigValueByUsername(String username, String dataName)
        {
            DataConfigLite dataConfigLite = GetDataConfigByUsername(username, dataName);
            if (dataConfigLite != null)
            {
                return dataConfigLite.DataValue;
            }
            // Null comes back both when no record exists and when a record stores a null value.
            // Callers such as the getters above cannot tell these cases apart.
            return null;
        }

        public DataConfigLite GetDataConfigByUsername(string username, string dataName)
        {
            // Each read opens its own database handle, and the using block disposes it before the
            // method returns.
            using (var db = DbCenterUtils.Open())
            {
                ILiteCollection<DataConfigLite> dataConfigLiteLiteCollection = db.GetCollection<DataConfigLite>("DataConfig");
                //判断是存在还是不存在
                DataConfigLite dataConfigLite = dataConfigLiteLiteCollection
                    .FindOne(dv => dv.DataName == dataName && dv.Username == username);
                return dataConfigLite;
            }
        }
    }
}
