// 后端服务器的替身（stand-in）：收货单、销售单，以及由它们的明细算出的统计、余货、利润、报表与首页合计。
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static ValnetiaServer.StandInServer;
using static ValnetiaServer.RecordStore;

namespace ValnetiaServer
{
    internal partial class BizRules
    {
        /// <summary>
        /// 汇总动作按哪些字段分组（Id 为单据，Day 为单据日期）
        /// </summary>
        private static readonly Dictionary<string, string[]> Groups = new[]
        {
            "collect,sale,formList,productFeatureRemainList,listFeatureByProductShipper,listProduct,featureVolumeList,trendFeaturePriceList:FeatureId",
            "detailList:ShipperId,ProductId,FeatureId", "shipperList,listGatherShipperByProduct,rankingShipperList:ShipperId",
            "listGatherProductByShipper,productList:ProductId,FeatureId", "listTraderByProductShipper,traderList:Id", "volumeList,summaryTrendAvgPrice:Day"
        }.SelectMany(g => g.Split(':')[0].Split(',').Select(a => new { a, keys = g.Split(':')[1].Split(',') })).ToDictionary(x => x.a, x => x.keys);

        private JToken Exchange(Session session, string mapping, string action, JObject req, List<JObject> list, out bool handled)
        {
            handled = true;
            var tenant = session.Tenant;
            string Field(string name) => Str(req, name);
            if (mapping == "Main/Farmer" || mapping == "Main/Buyer")
            {
                var orders = _records.List(tenant, mapping == "Main/Farmer" ? "Main/CollectOrder" : "Main/SaleOrder");
                foreach (var trader in list)
                {
                    var own = orders.Where(o => Str(o, mapping.Substring(5) + "Id") == trader["Id"].ToString()).ToList();
                    trader["ExchangeOrderCount"] = own.Count;
                    trader["ExchangeOrderVolume"] = own.Sum(o => Decimal(o, "TotalVolume"));
                    trader["ExchangeOrderPrice"] = own.Sum(o => Decimal(o, "TotalPrice"));
                    trader["ExchangeLastTime"] = own.Max(o => Str(o, "OrderTime"));
                }
                handled = false;
                return null;
            }
            if (mapping == "Main/Shipper")
            {
                var traded = Lines(tenant);
                foreach (var shipper in list) shipper["RemainVolume"] = Measure(traded.Where(l => Str(l, "ShipperId") == shipper["Id"].ToString()).ToList())["RemainVolume"];
                handled = false;
                return null;
            }
            if (mapping == "Main/CollectOrder" || mapping == "Main/SaleOrder")
            {
                var who = mapping == "Main/CollectOrder" ? "Farmer" : "Buyer";
                switch (action)
                {
                    case "add":
                    case "edit":
                    {
                        if (Field(who + "Name") != null) req[who + "Id"] = Trader(session, "Main/" + who, Field(who + "Name"), Field(who + "Phone"))["Id"].ToString();
                        if (action == "add") req["Source"] = 1;
                        var id = action == "add" ? _records.Handle(_server, session, mapping, action, req).ToString() : Field("Id");
                        if (action == "edit")
                        {
                            var items = Find(list, id)["ExchangeOrderItemList"] ?? new JArray();
                            foreach (var item in (req["ExchangeOrderItemList"] ?? new JArray()).OfType<JObject>().Where(i => Str(i, "Id") == null))
                            {
                                item["Id"] = items.FirstOrDefault(i => (string)i["FeatureId"] == Str(item, "FeatureId"))?["Id"];
                            }
                            _records.Handle(_server, session, mapping, action, req);
                        }
                        var order = Find(list, id);
                        order["Sn"] = order["Sn"] ?? NewSn(mapping, order);
                        Total(order);
                        return action == "add" ? id : null;
                    }
                    case "del" when Int(req, "Deleted", 1) != 1:
                    {
                        var order = Find(list, Field("Id"));
                        var gone = (req["ExchangeOrderItemList"] ?? new JArray()).Where(i => Int((JObject)i, "Deleted", 0) == 1).Select(i => i["Id"].ToString()).ToList();
                        order["ExchangeOrderItemList"].Where(i => gone.Contains(i["Id"].ToString())).ToList().ForEach(i => i.Remove());
                        Total(order);
                        return null;
                    }
                    case "listSummary":
                    {
                        var ids = Match(list, req).Select(o => o["Id"].ToString()).ToList();
                        return Summary(Match(Lines(tenant), Narrowing(req)).Where(l => ids.Contains(l["Id"].ToString())).ToList());
                    }
                    case "list":
                    case "listExport":
                        _records.Join(tenant, list);
                        return Listed(_server, action, Match(list, req).Select(o =>
                        {
                            var narrowed = (JObject)o.DeepClone();
                            narrowed["ExchangeOrderItemList"] = new JArray(Match((narrowed["ExchangeOrderItemList"] ?? new JArray()).OfType<JObject>().ToList(), Narrowing(req)));
                            Total(narrowed);
                            return narrowed;
                        }).ToList(), req);
                }
            }
            if (!mapping.StartsWith("Gather/") && mapping != "Main/Home" && action != "listSingleVolume")
            {
                handled = false;
                return null;
            }
            var all = Lines(tenant);
            if (action == "listSingleVolume") return new JArray(Match(all, req).Select(l => (double)Decimal(l, "SingleVolume")).Distinct().OrderBy(v => v));
            if (mapping == "Main/Home" || mapping == "Gather/ExchangeReport" && action != "rankingShipperList" || action == "collect") all = all.Where(l => (int)l["OrderType"] == 1).ToList();
            if (action == "sale") all = all.Where(l => (int)l["OrderType"] == 2).ToList();
            var untimed = Match(all, new JObject(req.Properties().Where(p => !p.Name.EndsWith("Time", StringComparison.OrdinalIgnoreCase))));
            var lines = Match(all, req);
            if (action.StartsWith("shipperList") || action.StartsWith("productList"))
            {
                lines = lines.GroupBy(l => string.Join("|", l["ShipperId"], l["ProductId"], l["FeatureId"])).Where(g => (double)Measure(g.ToList())["RemainVolume"] != 0).SelectMany(g => g).ToList();
            }
            var end = Field("EndTime") == null || DateTime.Parse(Field("EndTime")).Date > DateTime.Today ? DateTime.Today : DateTime.Parse(Field("EndTime")).Date;
            switch (action)
            {
                case "all":
                    return new JObject
                    {
                        ["CollectFeatureList"] = Grouped(lines.Where(l => (int)l["OrderType"] == 1), Groups["collect"]),
                        ["SaleFeatureList"] = Grouped(lines.Where(l => (int)l["OrderType"] == 2), Groups["collect"])
                    };
                case "listSimpleProductByShipper":
                case "listShipperByProduct":
                {
                    var which = action == "listShipperByProduct" ? "Shipper" : "Product";
                    var ids = lines.Select(l => Str(l, which + "Id")).ToList();
                    return new JArray(_records.List(tenant, "Main/" + which).Where(r => ids.Contains(r["Id"].ToString())));
                }
                case "statisticsReport":
                    return Profit(tenant, req, Grouped(lines, Groups["listProduct"]));
                case "summaryCollectDay":
                {
                    var day = new JObject();
                    foreach (var (prefix, date) in new[] { ("Today", end), ("Yesterday", end.AddDays(-1)) })
                    {
                        foreach (var p in Measure(all.Where(l => (string)l["Day"] == date.ToString("yyyy-MM-dd")).ToList()).Properties().Where(p => p.Name.StartsWith("Collect"))) day[prefix + p.Name] = p.Value;
                    }
                    return day;
                }
                case "summaryCollectYear":
                {
                    var year = Summary(all.Where(l => ((string)l["Day"]).StartsWith(end.Year.ToString())).ToList());
                    var last = (double)Measure(all.Where(l => ((string)l["Day"]).StartsWith((end.Year - 1).ToString())).ToList())["Volume"];
                    year["TotalCollectAmount"] = year["TotalAmount"];
                    year["TotalLastYearCollectVolume"] = last;
                    year["Proportion"] = last == 0 ? 0 : Math.Round(((double)year["TotalVolume"] - last) * 100 / last, 2);
                    year["LastUpdateTime"] = Now();
                    return year;
                }
                case "summaryProductFeature":
                {
                    var product = Find(_records.List(tenant, "Main/Product"), Field("productId"), false) ?? _records.List(tenant, "Main/Product").FirstOrDefault();
                    return new JObject
                    {
                        ["ProductId"] = product?["Id"], ["ProductName"] = product?["Name"],
                        ["HomeFeatureVolumeList"] = Grouped(all.Where(l => Str(l, "ProductId") == product?["Id"].ToString()), Groups["collect"])
                    };
                }
                case "trendThirtyAvgPriceList":
                case "qualityComparisonList":
                {
                    var start = Field("StartTime") == null ? end.AddDays(-29) : DateTime.Parse(Field("StartTime")).Date;
                    var years = new JArray(new[] { end.Year - 1, end.Year }.Select(y => new JObject
                    {
                        ["Year"] = y,
                        [action == "qualityComparisonList" ? "VolumeList" : "TrendThirtyAvgPriceList"] = Grouped(untimed.Where(l =>
                            string.CompareOrdinal((string)l["Day"], start.AddYears(y - end.Year).ToString("yyyy-MM-dd")) >= 0
                            && string.CompareOrdinal((string)l["Day"], end.AddYears(y - end.Year).ToString("yyyy-MM-dd")) <= 0), Groups["volumeList"])
                    }));
                    return action == "qualityComparisonList" ? (JToken)years : new JObject { ["TotalAvgPrice"] = Measure(lines)["AvgPrice"], ["TrendYearThirtyAvgPriceList"] = years };
                }
            }
            if (action.Contains("Summary")) return Summary(lines);
            if (!Groups.TryGetValue(action, out var keys))
            {
                handled = false;
                return null;
            }
            var rows = Grouped(action == "summaryTrendAvgPrice" ? all.Where(l => DateTime.Parse((string)l["Day"]) > DateTime.Today.AddDays(-30)) : lines, keys);
            if (keys[0] == "Id")
            {
                var running = new Dictionary<string, double>();
                foreach (var row in rows.Cast<JObject>().OrderBy(r => (string)r["OrderTime"]).ThenBy(r => (long)r["Id"]))
                {
                    var key = row["ShipperId"] + "|" + row["ProductId"];
                    running.TryGetValue(key, out var remain);
                    row["RemainVolume"] = running[key] = remain + (double)row["CollectVolume"] - (double)row["SaleVolume"];
                    row["RemainTonnage"] = Math.Round(running[key] / 2000, 4);
                }
                rows = new JArray(rows.OrderByDescending(r => (string)r["OrderTime"]).ThenByDescending(r => (long)r["Id"]));
            }
            if (action == "rankingShipperList") rows = new JArray(rows.OrderByDescending(r => (double)r["CollectVolume"]).Select((r, i) => { r["Rank"] = i + 1; return r; }).ToList());
            foreach (var row in rows.Cast<JObject>())
            {
                if (action != "trendFeaturePriceList") continue;
                foreach (var (prefix, price, date) in new[] { ("Today", "ToDayPrice", end), ("Yesterday", "YesterdayPrice", end.AddDays(-1)), ("LastToday", "LastTodayPrice", end.AddYears(-1)) })
                {
                    var day = Measure(untimed.Where(l => (string)l["FeatureId"] == (string)row["FeatureId"] && (string)l["Day"] == date.ToString("yyyy-MM-dd")).ToList());
                    row[prefix + "Volume"] = day["Volume"];
                    row[price] = day["Price"];
                }
            }
            return Page(rows.Reverse().Cast<JObject>().ToList(), req);
        }

        /// <summary>
        /// 单据明细按单重新计算：重量 = 单重×件数 + 尾数，金额 = 单价×重量（抹零方式：1 直接抹零、2 四舍五入、3 逢分进位到元，未设置到分）；单据合计
        /// </summary>
        private static void Total(JObject order)
        {
            foreach (var item in (order["ExchangeOrderItemList"] ?? new JArray()).OfType<JObject>())
            {
                var volume = (double)Decimal(item, "SingleVolume") * Int(item, "Amount", 0) + (double)Decimal(item, "RemnantVolume");
                item["Volume"] = volume;
                var price = Decimal(item, "UnitPrice") * (decimal)volume;
                var mode = Int(order, "ClearingMode", 0);
                item["Price"] = mode == 1 ? Math.Truncate(price) : mode == 3 ? Math.Ceiling(price) : Math.Round(price, mode == 2 ? 0 : 2, MidpointRounding.AwayFromZero);
                item["OrderId"] = order["Id"].ToString();
                item["OrderSn"] = order["Sn"];
            }
            order["TotalVolume"] = order["ExchangeOrderItemList"]?.Sum(i => (double)i["Volume"]) ?? 0;
            order["TotalPrice"] = order["ExchangeOrderItemList"]?.Sum(i => (decimal)i["Price"]) ?? 0;
        }

        /// <summary>
        /// 收货（OrderType 1）、销售（2）单的明细行，带上单据的字段与名称
        /// </summary>
        private List<JObject> Lines(string tenant)
        {
            var lines = new List<JObject>();
            foreach (var (path, type) in new[] { ("Main/CollectOrder", 1), ("Main/SaleOrder", 2) })
            {
                foreach (var order in _records.List(tenant, path))
                {
                    foreach (var item in (order["ExchangeOrderItemList"] ?? new JArray()).OfType<JObject>())
                    {
                        var line = new JObject(new[] { "Id", "OrderTime", "Sn", "Source", "ShipperId", "ProductId", "AccountId" }.Select(n => new JProperty(n, order[n])));
                        foreach (var n in new[] { "FeatureId", "Amount", "SingleVolume", "RemnantVolume", "Volume", "Price", "UnitPrice" }) line[n] = item[n];
                        line["OrderType"] = type;
                        line["Day"] = Day((string)order["OrderTime"]);
                        lines.Add(line);
                    }
                }
            }
            _records.Join(tenant, lines);
            return lines;
        }

        /// <summary>
        /// 按字段分组求合计，规格按次序排
        /// </summary>
        private static JArray Grouped(IEnumerable<JObject> lines, string[] keys)
        {
            var rows = lines.GroupBy(l => string.Join("|", keys.Select(k => l[k]))).Select(g => Measure(g.ToList()));
            if (keys.Contains("FeatureId")) rows = rows.OrderBy(r => Str(r, "ProductId")).ThenBy(r => Int(r, "FeatureSequence", 0));
            if (keys[0] == "Day") rows = rows.OrderBy(r => (string)r["Day"]).Select(r => { r["OrderTime"] = r["MonthDay"] = r["Day"]; return r; });
            return new JArray(rows);
        }

        /// <summary>
        /// 一组明细的合计：组内都相同的字段照抄；重量、金额、均价、吨数（全部、收货、销售），余货，个数，利润
        /// </summary>
        private static JObject Measure(List<JObject> lines)
        {
            var m = new JObject();
            foreach (var p in lines.FirstOrDefault()?.Properties().Where(p => p.Value is JValue && lines.All(l => JToken.DeepEquals(l[p.Name], p.Value))) ?? new JProperty[0]) m[p.Name] = p.Value;
            double Volume(IEnumerable<JObject> ls) => ls.Sum(l => (double)Decimal(l, "Volume"));
            decimal Price(IEnumerable<JObject> ls) => ls.Sum(l => Decimal(l, "Price"));
            decimal Avg(decimal price, double volume) => volume == 0 ? 0 : Math.Round(price / (decimal)volume, 2);
            var collect = lines.Where(l => (int)l["OrderType"] == 1).ToList();
            var sale = lines.Where(l => (int)l["OrderType"] == 2).ToList();
            foreach (var (prefix, part) in new[] { ("", lines), ("Collect", collect), ("Sale", sale), ("ExchangeCollect", collect), ("ExchangeSale", sale) })
            {
                m[prefix + "Volume"] = Volume(part);
                m[prefix + "Price"] = Price(part);
                m[prefix + "AvgPrice"] = Avg(Price(part), Volume(part));
                m[prefix + "Tonnage"] = Math.Round(Volume(part) / 2000, 4);
                m[prefix + "OrderCount"] = part.Select(l => l["Id"].ToString()).Distinct().Count();
                m[prefix + "Amount"] = part.Sum(l => Int(l, "Amount", 0));
            }
            m["RemnantVolume"] = lines.Sum(l => (double)Decimal(l, "RemnantVolume"));
            var remain = Volume(collect) - Volume(sale);
            var cost = Avg(Price(collect), Volume(collect));
            m["RemainVolume"] = remain;
            m["RemainTonnage"] = Math.Round(remain / 2000, 4);
            m["RemainAvgPrice"] = cost;
            m["RemainPrice"] = m["RemainActualCost"] = Math.Round((decimal)remain * cost, 2);
            m["RemainProfitLossCost"] = 0;
            m["SummaryVolume"] = Volume(collect) + Volume(sale);
            foreach (var name in new[] { "Shipper", "Product", "Feature" }) m[name + "Count"] = lines.Select(l => Str(l, name + "Id")).Distinct().Count();
            m["RecordCount"] = lines.Count;
            m["ProductImageUrl"] = m["ProductImgUrl"];
            var sold = (decimal)Volume(sale) * cost;
            var profit = Price(sale) - sold;
            m["ProfitLossPrice"] = profit;
            m["ProfitLossRate"] = sold == 0 ? 0 : Math.Round(profit * 100 / sold, 2);
            m["ProfitRate"] = Price(sale) == 0 ? 0 : Math.Round(profit * 100 / Price(sale), 2);
            m["TotalAssetPrice"] = Price(sale) + (decimal)m["RemainPrice"];
            return m;
        }

        /// <summary>
        /// 只按明细的字段（规格、每件重量）收窄的条件
        /// </summary>
        private static JObject Narrowing(JObject req)
        {
            return new JObject(req.Properties().Where(p => p.Name == "FeatureIdList" || p.Name == "SingleVolumeList"));
        }

        /// <summary>
        /// 合计，另以 Total 开头的名字再给一遍
        /// </summary>
        private static JObject Summary(List<JObject> lines)
        {
            var m = Measure(lines);
            foreach (var p in m.Properties().ToList()) m["Total" + p.Name] = p.Value;
            m["TotalOrderNumber"] = m["OrderCount"];
            return m;
        }

        /// <summary>
        /// 利润报表：采销毛利，减去已完成出入库单的杂费与考勤工资，加上记账收支与日常收支
        /// </summary>
        private JObject Profit(string tenant, JObject req, JArray rows)
        {
            var range = new JObject { ["StartTime"] = req["StartTime"], ["EndTime"] = req["EndTime"] };
            decimal Sum(string path, string field, Func<JObject, bool> which = null) =>
                Match(_records.List(tenant, path), range).Where(which ?? (r => true)).Sum(r => Decimal(r, field));
            decimal Rows(string field) => rows.Sum(r => Decimal((JObject)r, field));
            var report = new JObject();
            foreach (var name in new[] { "ExchangeCollectPrice", "ExchangeSalePrice", "RemainActualCost", "RemainProfitLossCost" }) report[name] = Rows(name);
            var gross = Rows("ExchangeSalePrice") - (Rows("ExchangeCollectPrice") - Rows("RemainActualCost"));
            bool Done(JObject r) => Int(r, "Status", 0) == 2;
            var stock = Sum("Main/StockInOrder", "OtherPrice", Done) + Sum("Main/StockOutOrder", "OtherPrice", Done);
            var business = gross - stock - Sum("Applet/Register", "SalaryPrice");
            report["GrossProfitPrice"] = gross;
            report["StockOtherPrice"] = stock;
            report["AttendanceSalaryPrice"] = Sum("Applet/Register", "SalaryPrice");
            report["BusinessProfitPrice"] = business;
            report["ExpenseIncomePrice"] = Sum("Main/Expense", "Money", r => Int(r, "Type", 0) == 2);
            report["ExpenseOutcomePrice"] = Sum("Main/Expense", "Money", r => Int(r, "Type", 0) == 1);
            report["TallyBookIncomePrice"] = Sum("Applet/TallyPayee", "Money");
            report["TallyBookOutcomePrice"] = Sum("Applet/TallyPayer", "Money");
            var retained = business + (decimal)report["ExpenseIncomePrice"] + (decimal)report["TallyBookIncomePrice"] - (decimal)report["ExpenseOutcomePrice"] - (decimal)report["TallyBookOutcomePrice"];
            report["RetainedProfitPrice"] = retained;
            report["ProductProfitRate"] = Rows("ExchangeSalePrice") == 0 ? 0 : Math.Round(gross * 100 / Rows("ExchangeSalePrice"), 2);
            report["InvestmentRate"] = Rows("ExchangeCollectPrice") == 0 ? 0 : Math.Round(retained * 100 / Rows("ExchangeCollectPrice"), 2);
            return report;
        }
    }
}
