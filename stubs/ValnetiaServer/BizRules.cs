// 后端服务器的替身（stand-in）：记录之间的业务关系（如转账改变两个账户的余额并记流水），按存下的记录作答。
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static ValnetiaServer.StandInServer;
using static ValnetiaServer.RecordStore;

namespace ValnetiaServer
{
    /// <summary>
    /// 路径之间的业务规则；不归它们管的交给通用记录库
    /// </summary>
    internal partial class BizRules
    {
        /// <summary>
        /// 记账的路径：每条记录对其账户余额的影响（收入为正、支出为负）
        /// </summary>
        private static readonly Dictionary<string, Func<JObject, decimal>> MoneyPaths = new Dictionary<string, Func<JObject, decimal>>
        {
            ["Main/Expense"] = r => Int(r, "Type", 0) == 2 ? Decimal(r, "Money") : -Decimal(r, "Money"),
            ["Main/CollectOrder"] = r => -Decimal(r, "TotalPrice"),
            ["Main/SaleOrder"] = r => Decimal(r, "TotalPrice"),
            ["Applet/TallyPayee"] = r => Decimal(r, "Money"),
            ["Applet/TallyPayer"] = r => -Decimal(r, "Money"),
            // 入库、出库单的其他费用是从结算账户付出的费用；挂单（1）与撤销（3）的单据不动钱
            ["Main/StockInOrder"] = r => Int(r, "Status", 0) == 2 ? -Decimal(r, "OtherPrice") : 0,
            ["Main/StockOutOrder"] = r => Int(r, "Status", 0) == 2 ? -Decimal(r, "OtherPrice") : 0
        };

        /// <summary>
        /// 记账路径的记录在账户流水里的单据类型代码（账户流水的“查看单据”按它打开单据）
        /// </summary>
        private static readonly Dictionary<string, string> DataTypeCodes = new Dictionary<string, string>
        {
            ["Main/Expense"] = "expense", ["Main/CollectOrder"] = "collect", ["Main/SaleOrder"] = "sale", ["Applet/TallyPayee"] = "tallyPayee", ["Applet/TallyPayer"] = "tallyPayer",
            ["Main/StockInOrder"] = "stockin", ["Main/StockOutOrder"] = "stockout"
        };

        /// <summary>
        /// 地区表（编码 名称）：省的编码以 0000 结尾，市以 00 结尾，其余为区县；下级编码以上级编码的前 2（市）或前 4（区县）位开头
        /// </summary>
        private static readonly string[] Regions =
        {
            "110000 北京市", "110100 北京市", "110105 朝阳区", "110108 海淀区",
            "330000 浙江省", "330100 杭州市", "330102 上城区", "330106 西湖区", "330200 宁波市", "330203 海曙区", "330212 鄞州区",
            "370000 山东省", "370200 青岛市", "370202 市南区", "370600 烟台市", "370602 芝罘区", "370686 栖霞市",
            "610000 陕西省", "610100 西安市", "610112 未央区", "610500 渭南市", "610528 富平县"
        };

        /// <summary>
        /// 收支类别的图标：支出（类型 1）、收入（类型 2）各一组名称
        /// </summary>
        private static readonly string[][] IconNames = { new[] { "餐饮", "交通", "运费", "工资", "房租", "水电", "其他" }, new[] { "货款", "利息", "补贴", "其他" } };

        private readonly Random _random = new Random();
        private readonly StandInServer _server;
        private readonly RecordStore _records;

        public BizRules(StandInServer server)
        {
            _server = server;
            _records = server.Records;
        }

        /// <summary>
        /// 作答；记账路径、单据路径的记录增、改、删之后，按前后的差额记账户流水，并记下单据的变动轨迹
        /// </summary>
        public JToken Handle(Session session, string mapping, string action, JObject req)
        {
            var accounts = _records.List(session.Tenant, "Main/Account");
            var list = _records.List(session.Tenant, mapping);
            var kind = Array.FindIndex(OrderKinds, k => k.StartsWith(mapping + " "));
            MoneyPaths.TryGetValue(mapping, out var money);
            if (money == null && kind < 0 || action.Contains("list")) return Route(session, mapping, action, req, list);
            if (kind >= 0 && Str(req, "OrderTime") != null) req["OrderTime"] = DateTime.Parse(Str(req, "OrderTime")).ToString("yyyy-MM-dd HH:mm:ss");
            _records.Join(session.Tenant, list);
            var before = list.ToDictionary(r => r, r => (JObject)r.DeepClone());
            var answer = Route(session, mapping, action, req, list);
            _records.Join(session.Tenant, list);
            foreach (var r in before.Keys.Union(list).Where(r => !before.ContainsKey(r) || !list.Contains(r) || !JToken.DeepEquals(before[r], r)).ToList())
            {
                var (old, now) = (before.ContainsKey(r) ? before[r] : null, list.Contains(r) ? r : null);
                if (kind >= 0) Trace(session, kind, old, now);
                if (money == null || old != null && now != null && Str(old, "AccountId") == Str(now, "AccountId") && money(old) == money(now)) continue;
                if (old != null && money(old) != 0) Post(session, Find(accounts, Str(old, "AccountId"), false), -money(old), "撤销", Str(r, "Description"), r, DataTypeCodes[mapping]);
                if (now != null && money(now) != 0) Post(session, Find(accounts, Str(now, "AccountId"), false), money(now), money(now) >= 0 ? "收入" : "支出", Str(r, "Description"), r, DataTypeCodes[mapping]);
            }
            return answer;
        }

        private JToken Route(Session session, string mapping, string action, JObject req, List<JObject> list)
        {
            bool handled;
            var answer = mapping.StartsWith("Applet/") ? Applet(session, mapping, action, req, list, out handled)
                : mapping.StartsWith("Main/Stock") && mapping != "Main/Stock" ? Orders(session, mapping, action, req, list, out handled)
                : Main(session, mapping, action, req, list, out handled);
            if (!handled) answer = Exchange(session, mapping, action, req, list, out handled);
            return handled ? answer : _records.Handle(_server, session, mapping, action, req);
        }

        private JToken Main(Session session, string mapping, string action, JObject req, List<JObject> list, out bool handled)
        {
            handled = true;
            var accounts = _records.List(session.Tenant, "Main/Account");
            if (mapping == "Main/Expense")
            {
                var configs = _records.List(session.Tenant, "Main/ExpenseConfig");
                foreach (var type in list.GroupBy(r => Int(r, "Type", 0)))
                {
                    var total = 0m;
                    foreach (var r in type.OrderBy(r => Str(r, "AddTime")))
                    {
                        var config = Find(configs, Str(r, "Code"), false);
                        r["Name"] = config?["Name"];
                        r["Icon"] = config?["Icon"] ?? config?["IconId"];
                        r["AccumulateMoney"] = total += Decimal(r, "Money");
                    }
                }
            }
            if (mapping == "Main/Stock")
            {
                var remains = Remains(session.Tenant);
                foreach (var stock in list)
                {
                    var own = remains.Where(r => Str(r, "StockId") == stock["Id"].ToString()).ToList();
                    stock["Volume"] = own.Sum(r => (double)r["Volume"]);
                    stock["CustomCount"] = own.Where(r => (long)r["Amount"] != 0).Select(r => Str(r, "StockCustomerId")).Distinct().Count();
                }
            }
            switch (mapping + "/" + action)
            {
                case "Main/Remind/add":
                case "Main/Remind/edit":
                    req["Title"] = Str(req, "Title") ?? new string((Str(req, "Content") ?? "").Split('\n')[0].Take(20).ToArray());
                    if (action == "add") req["Status"] = 0;
                    break;
                case "Main/Remind/done":
                    Find(list, Str(req, "id"))["Status"] = 1;
                    return null;
                case "Main/Remind/topList":
                    return new JArray(list.Where(r => Int(r, "Status", 0) != 1).OrderBy(r => Str(r, "RegTime")));
                case "Main/Remind/list":
                case "Main/Remind/listByMonth":
                {
                    var month = Str(req, "month");
                    var found = Match(list, new JObject { ["RemindLevel"] = req["level"], ["Status"] = req["status"] });
                    return Page(found.Where(r => month == null || (Str(r, "RegTime") ?? "").StartsWith(month)).ToList(), req);
                }
                case "Main/ExpenseConfig/list":
                case "Main/ExpenseConfig/simpleList":
                    req["Type"] = req["expenseConfigType"];
                    req.Remove("expenseConfigType");
                    Number(Match(list, req), "Serial");
                    break;
                case "Main/ExpenseConfig/add":
                case "Main/ExpenseConfig/edit":
                    req["Icon"] = new[] { 1, 2 }.SelectMany(ExpenseIcons).FirstOrDefault(i => (string)i["Id"] == Str(req, "IconId"))?["Icon"];
                    break;
                case "Main/ExpenseIcon/listAll":
                    return new JArray(ExpenseIcons(Int(req, "expenseType", 1)));
                case "Main/Expense/list":
                    Number(Match(list, req), "RowNum");
                    break;
                case "Main/ProductFeature/listByProduct":
                {
                    var ids = (req["ProductIdList"] as JArray ?? new JArray()).Select(t => t.ToString()).ToList();
                    return new JArray(_records.List(session.Tenant, "Main/Product").Where(p => ids.Count == 0 || ids.Contains(p["Id"].ToString()))
                        .SelectMany(p => (p["ProductFeatureList"] ?? new JArray()).OfType<JObject>().OrderBy(f => Int(f, "Sequence", 0))
                            .Select(f => new JObject(f.Properties()) { ["ProductId"] = p["Id"].ToString(), ["ProductName"] = p["Name"] })));
                }
                case "Main/Common/provinceList":
                case "Main/Common/cityList":
                case "Main/Common/countyList":
                {
                    var parent = action == "provinceList" ? null : Str(req, action == "cityList" ? "provinceCode" : "cityCode") ?? "";
                    return new JArray(Regions.Select(r => r.Split(' ')).Where(r => Parent(r[0]) == parent)
                        .Select(r => new JObject { ["Code"] = r[0], ["Name"] = r[1], ["SuperCode"] = parent, ["Level"] = action == "provinceList" ? 1 : action == "cityList" ? 2 : 3 }));
                }
                case "Main/PurchaserCompany/save":
                    req["DetailAddress"] = req["FullAddress"] = FullAddress(Str(req, "Region"), Str(req, "Address"));
                    break;
                case "Main/Software/release":
                    return _server.Release ?? new JObject();
                case "Main/OrderTrace/list":
                case "Main/OrderTrace/exchangeList":
                case "Main/OrderTrace/stockList":
                case "Main/OrderTrace/dropList":
                case "Main/OrderTrace/exchangeQueryList":
                case "Main/OrderTrace/stockQueryList":
                {
                    var type = Int(req, "OrderType", 0);
                    var sn = Str(req, "Keyword") ?? Str(req, "orderSn") ?? "";
                    var own = list.Where(t => (int)t["OrderType"] == type).ToList();
                    if (action == "dropList" || action.Contains("Query"))
                    {
                        var latest = own.Where(t => ((string)t["Sn"] ?? "").Contains(sn)).GroupBy(t => (string)t["Sn"]).Select(g => g.Last()).Reverse();
                        return new JArray(action == "dropList" ? latest.Select(t => new JObject { ["Sn"] = t["Sn"], ["OrderTime"] = t["OrderTime"] }) : latest.Select(t => t["Order"]));
                    }
                    return new JArray(own.Where(t => (string)t["Sn"] == sn).Select(t => new JObject(t.Properties().Where(p => p.Name != "Order")) { [type > 2 ? "StockOrder" : "ExchangeOrder"] = t["Order"] }));
                }
                case "Main/Account/add":
                    req["OriginPrice"] = req["RemainPrice"] = 0m;
                    break;
                case "Main/Account/transferAccount":
                {
                    var price = Decimal(req, "TransferPrice");
                    var from = Find(accounts, Str(req, "FromAccountId"));
                    var to = Find(accounts, Str(req, "ToAccountId"));
                    if (from == to) throw new Refusal("转出与转入账户不能相同");
                    if (price <= 0) throw new Refusal("转账金额必须大于0");
                    Post(session, from, -price, "转账", Str(req, "Description"));
                    Post(session, to, price, "转账", Str(req, "Description"));
                    return null;
                }
                case "Main/Account/adjustOriginPrice":
                {
                    var account = Find(accounts, Str(req, "Id"));
                    var change = Decimal(req, "OriginPrice") - Decimal(account, "OriginPrice");
                    account["OriginPrice"] = Decimal(req, "OriginPrice");
                    Post(session, account, change, "修改原始金额", null);
                    return null;
                }
                case "Main/AccountOrderLog/listSummary":
                {
                    var logs = Match(_records.List(session.Tenant, mapping), req);
                    return new JObject
                    {
                        ["OrderCount"] = logs.Count,
                        ["InComePrice"] = logs.Select(l => Decimal(l, "Price")).Where(p => p > 0).Sum(),
                        ["ExpendPrice"] = -logs.Select(l => Decimal(l, "Price")).Where(p => p < 0).Sum(),
                        ["RemainPrice"] = logs.GroupBy(l => Str(l, "AccountId")).Sum(g => Decimal(g.Last(), "AccumulatePrice"))
                    };
                }
            }
            handled = false;
            return null;
        }

        /// <summary>
        /// 记一笔账户流水：余额加上 price，流水记下变动后的余额与来源记录（没有账户时不记）
        /// </summary>
        private void Post(Session session, JObject account, decimal price, string typeName, string description, JObject data = null, string typeCode = "account")
        {
            if (account == null) return;
            account["RemainPrice"] = Decimal(account, "RemainPrice") + price;
            account["LastUpdateTime"] = Now();
            _records.Add(session, _records.List(session.Tenant, "Main/AccountOrderLog"), new JObject
            {
                ["AccountId"] = account["Id"].ToString(), ["AccountName"] = account["Name"], ["AccountOriginPrice"] = Decimal(account, "OriginPrice"),
                ["Price"] = price, ["AccumulatePrice"] = account["RemainPrice"], ["DataTypeName"] = typeName,
                ["DataNo"] = data?["Sn"], ["DataId"] = data?["Id"], ["DataTypeCode"] = typeCode, ["Description"] = description
            });
        }

        /// <summary>
        /// 按名称与电话找到往来的人（农户、买家、记账客户），没有时建一个
        /// </summary>
        private JObject Trader(Session session, string path, string name, string phone)
        {
            var traders = _records.List(session.Tenant, path);
            return traders.FirstOrDefault(t => Str(t, "Name") == name && Str(t, "Phone") == phone) ?? _records.Add(session, traders, new JObject { ["Name"] = name, ["Phone"] = phone });
        }

        private static JObject Find(List<JObject> list, string id, bool need = true)
        {
            return list.FirstOrDefault(r => r["Id"].ToString() == id) ?? (need ? throw new Refusal("记录不存在或已删除") : (JObject)null);
        }

        /// <summary>
        /// 地区编码的上级编码：省为 null，市为所在省，区县为所在市
        /// </summary>
        private static string Parent(string code)
        {
            return code.EndsWith("0000") ? null : code.EndsWith("00") ? code.Substring(0, 2) + "0000" : code.Substring(0, 4) + "00";
        }

        /// <summary>
        /// 完整地址：地区（省编码/市编码/区县编码）各级的名称，加上详细地址
        /// </summary>
        private static string FullAddress(string region, string address)
        {
            var names = (region ?? "").Split('/').Select(code => Regions.FirstOrDefault(r => r.StartsWith(code + " "))?.Split(' ')[1]);
            return string.Concat(names) + address;
        }

        /// <summary>
        /// 一种类型（1 支出、2 收入）的收支图标：Id、名称、图标地址、次序
        /// </summary>
        private IEnumerable<JObject> ExpenseIcons(int type)
        {
            return IconNames[type == 2 ? 1 : 0].Select((name, i) => new JObject
            {
                ["Id"] = (type * 100 + i + 1).ToString(), ["Name"] = name, ["Icon"] = _server.Address + "icons/expense-" + (type * 100 + i + 1) + ".png",
                ["IconType"] = 1, ["Type"] = type, ["Sort"] = i + 1
            });
        }

        internal static decimal Decimal(JObject record, string name)
        {
            return decimal.TryParse(Str(record, name), out var value) ? value : 0m;
        }
    }
}
