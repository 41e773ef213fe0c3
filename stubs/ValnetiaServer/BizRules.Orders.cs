// 后端服务器的替身（stand-in）：单据的单号、明细、挂单、撤销，以及入库、出库单留下的库存余量（由存下的单据算出）。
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
        /// 单据：路径、单号前缀、名称；次序即轨迹里的 OrderType（1 收货、2 销售、3 入库、4 出库）
        /// </summary>
        private static readonly string[] OrderKinds = { "Main/CollectOrder SG 收货单", "Main/SaleOrder XS 销售单", "Main/StockInOrder RK 入库单", "Main/StockOutOrder CK 出库单" };

        /// <summary>
        /// 余量行的维度：合计里的名字与字段
        /// </summary>
        private static readonly string[][] RemainKeys = { new[] { "Stock", "StockId" }, new[] { "Customer", "StockCustomerId" }, new[] { "Product", "ProductId" }, new[] { "Feature", "ProductFeatureId" } };

        private JToken Orders(Session session, string mapping, string action, JObject req, List<JObject> list, out bool handled)
        {
            handled = true;
            var tenant = session.Tenant;
            string Field(string name) => Str(req, name);
            foreach (var (from, to) in new[] { ("CustomIdList", "StockCustomerIdList"), ("CustomerId", "StockCustomerId") }.Where(n => req[n.Item1] != null))
            {
                req[to] = req[from];
                req.Remove(from);
            }
            _records.Join(tenant, list);
            var remains = Remains(tenant);
            var word = mapping == "Main/StockInOrder" ? "In" : "Out";
            switch (action)
            {
                case "add":
                case "hang":
                {
                    req["Status"] = action == "add" ? 2 : 1;
                    req["OrderTime"] = req["OrderTime"] ?? Now();
                    var left = remains.ToDictionary(r => r["Id"].ToString(), r => (long)r["Amount"]);
                    foreach (var item in (req["StockOrderItemList"] as JArray ?? new JArray()).OfType<JObject>())
                    {
                        var volume = Int(item, "Amount", 0) * (double)Decimal(item, "SingleVolume");
                        item["Volume"] = volume;
                        item["Tonnage"] = volume / 2000;
                        if (word == "In") continue;
                        var key = RemainKey(req, item);
                        left.TryGetValue(key, out var have);
                        item["StockAmount"] = have;
                        _records.Join(tenant, new[] { item });
                        if (action == "add" && Int(item, "Amount", 0) > have) throw new Refusal("库存不足：" + item["ProductName"] + "(" + item["ProductFeatureName"] + ")");
                        left[key] = have - Int(item, "Amount", 0);
                    }
                    var order = Find(list, _records.Handle(_server, session, mapping, action, req).ToString());
                    order["Sn"] = NewSn(mapping, order);
                    foreach (var item in order["StockOrderItemList"] ?? new JArray())
                    {
                        item["OrderId"] = order["Id"].ToString();
                        item["OrderSn"] = order["Sn"];
                    }
                    list.RemoveAll(o => o["Id"].ToString() == Field("HangId") && Int(o, "Status", 0) == 1);
                    return order["Id"].ToString();
                }
                case "del" when Int(Find(list, Field("Id")), "Status", 0) == 2:
                    throw new Refusal("已完成的单据请先撤销再删除");
                case "back":
                {
                    var order = Find(list, Field("Id"));
                    if (Int(order, "Status", 0) != 2) throw new Refusal("该单据已撤销或未完成，不能撤销");
                    order["Status"] = 3;
                    return null;
                }
                case "list" when mapping != "Main/StockRemain":
                    return Page(Match(list, req), req);
                case "listSummary" when mapping != "Main/StockRemain":
                {
                    var done = Match(list, req).Where(o => Int(o, "Status", 0) == 2).ToList();
                    var lines = done.SelectMany(o => (o["StockOrderItemList"] ?? new JArray()).OfType<JObject>()
                        .Select(i => new JObject(i.Properties()) { ["StockId"] = o["StockId"], ["StockCustomerId"] = o["StockCustomerId"] }));
                    return RemainTotals(lines.ToList(), word, done.Count);
                }
                case "listOutProduct":
                case "listProductRemain":
                case "list":
                    return Page(Match(remains.Where(r => (long)r["Amount"] != 0).ToList(), req), req);
                case "listOutStock":
                case "listOutCustomer":
                {
                    var names = action == "listOutStock" ? new[] { "StockId", "StockName" } : new[] { "StockCustomerId", "StockCustomerName", "StockCustomerPhone" };
                    return new JArray(Match(remains.Where(r => (long)r["Amount"] > 0).ToList(), req)
                        .GroupBy(r => r[names[0]].ToString()).Select(g => new JObject(names.Select(n => new JProperty(n, g.First()[n])))));
                }
                case "listSummary":
                {
                    var rows = Match(remains, req);
                    return RemainTotals(rows, "Remain", rows.SelectMany(r => r["OrderIdList"]).Select(t => t.ToString()).Distinct().Count());
                }
                case "listFeatureAmount":
                    return new JArray(Match(remains, req).GroupBy(r => r["ProductFeatureId"].ToString()).Select(g => new JObject
                    {
                        ["FeatureId"] = g.Key, ["FeatureName"] = g.First()["ProductFeatureName"], ["FeatureSequence"] = g.First()["ProductFeatureSequence"],
                        ["TotalAmount"] = g.Sum(r => (long)r["Amount"])
                    }));
            }
            handled = false;
            return null;
        }

        /// <summary>
        /// 新单号：前缀 + 日期 + 单据 Id
        /// </summary>
        private static string NewSn(string mapping, JObject order)
        {
            return OrderKinds.First(k => k.StartsWith(mapping + " ")).Split(' ')[1] + DateTime.Now.ToString("yyyyMMdd") + order["Id"].ToString().PadLeft(5, '0');
        }

        /// <summary>
        /// 记下单据的一次变动：当时的单据（收货、销售单的农户/买家作为 Trader），与上一次不同的字段标 …Changed = 1
        /// </summary>
        private void Trace(Session session, int kind, JObject old, JObject now)
        {
            var snapshot = (JObject)(now ?? old).DeepClone();
            var who = kind == 0 ? "Farmer" : "Buyer";
            foreach (var field in new[] { "Id", "Name", "Phone" }.Where(f => kind < 2)) snapshot["Trader" + field] = snapshot[who + field];
            snapshot["OrderType"] = kind + 1;
            snapshot["OrderWorkerName"] = snapshot["WorkerName"];
            (snapshot["WorkerId"], snapshot["WorkerName"]) = (session.UserId, session.UserName);
            var traces = _records.List(session.Tenant, "Main/OrderTrace");
            var last = (JObject)traces.LastOrDefault(t => t["Order"]["Id"].ToString() == snapshot["Id"].ToString())?["Order"];
            foreach (var part in last == null ? new List<JObject>() : snapshot.DescendantsAndSelf().OfType<JObject>().ToList())
            {
                var previous = part == snapshot ? last : last.Descendants().OfType<JObject>().FirstOrDefault(o => o["Id"]?.ToString() == part["Id"]?.ToString() && o != last);
                foreach (var p in part.Properties().Where(p => p.Value is JValue && previous != null && !JToken.DeepEquals(previous[p.Name], p.Value)).ToList()) part[p.Name + "Changed"] = 1;
            }
            var verb = old == null ? "新增" : now == null ? "删除" : Int(now, "Status", 0) == 3 ? "撤销" : "编辑";
            var name = OrderKinds[kind].Split(' ')[2];
            _records.Add(session, traces, new JObject
            {
                ["OrderType"] = kind + 1, ["Sn"] = snapshot["Sn"], ["OrderTime"] = snapshot["OrderTime"], ["Title"] = verb + name, ["ContentType"] = Array.IndexOf(new[] { "新增", "编辑", "删除", "撤销" }, verb) + 1,
                ["Description"] = session.UserName + verb + "了" + name + " " + snapshot["Sn"], ["Order"] = snapshot
            });
        }

        private static string RemainKey(JObject order, JObject item)
        {
            return string.Join("|", order["StockId"], order["StockCustomerId"], item["ProductId"], item["ProductFeatureId"]);
        }

        /// <summary>
        /// 库存余量：已完成（Status 2）的入库单明细减去出库单明细，按仓库、客户、商品、规格分行
        /// </summary>
        private List<JObject> Remains(string tenant)
        {
            var rows = new Dictionary<string, JObject>();
            foreach (var path in new[] { "Main/StockInOrder", "Main/StockOutOrder" })
            {
                var sign = path.EndsWith("InOrder") ? 1 : -1;
                foreach (var order in _records.List(tenant, path).Where(o => Int(o, "Status", 0) == 2))
                {
                    foreach (var item in (order["StockOrderItemList"] ?? new JArray()).OfType<JObject>())
                    {
                        var key = RemainKey(order, item);
                        if (!rows.TryGetValue(key, out var row))
                        {
                            rows[key] = row = new JObject
                            {
                                ["Id"] = key, ["StockId"] = order["StockId"], ["StockCustomerId"] = order["StockCustomerId"], ["ProductId"] = item["ProductId"],
                                ["ProductFeatureId"] = item["ProductFeatureId"], ["Amount"] = 0L, ["Volume"] = 0d, ["OrderIdList"] = new JArray()
                            };
                        }
                        row["Amount"] = (long)row["Amount"] + sign * Int(item, "Amount", 0);
                        row["Volume"] = (double)row["Volume"] + sign * (double)Decimal(item, "Volume");
                        row["Tonnage"] = (double)row["Volume"] / 2000;
                        if (sign > 0) row["SingleVolume"] = item["SingleVolume"];
                        ((JArray)row["OrderIdList"]).Add(order["Id"].ToString());
                    }
                }
            }
            _records.Join(tenant, rows.Values);
            return rows.Values.ToList();
        }

        /// <summary>
        /// 合计：单数、仓库/客户/商品/规格个数、件数、重量、吨数
        /// </summary>
        private static JObject RemainTotals(List<JObject> lines, string word, int orderCount)
        {
            var totals = new JObject { ["TotalOrderNumber"] = orderCount };
            foreach (var key in RemainKeys) totals["Total" + key[0] + "Number"] = lines.Select(l => Str(l, key[1])).Distinct().Count();
            var volume = lines.Sum(l => (double)Decimal(l, "Volume"));
            totals["Total" + word + "Amount"] = lines.Sum(l => (long)Int(l, "Amount", 0));
            totals["Total" + word + "Volume"] = volume;
            totals["Total" + word + "Tonnage"] = volume / 2000;
            return totals;
        }
    }
}
