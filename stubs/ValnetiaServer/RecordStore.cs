// 后端服务器的替身（stand-in）：记录按账号、按映射路径存放在内存里；通用的增、删、改、查、列表、合计。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ValnetiaServer
{
    /// <summary>
    /// 内存记录库（按账号、按映射路径）
    /// </summary>
    internal class RecordStore
    {
        /// <summary>
        /// 服务器自己写入的字段
        /// </summary>
        private static readonly string[] Stamps = { "Id", "AddTime", "LastUpdateTime", "UserId", "UserName" };

        /// <summary>
        /// 应答合计对象的动作（名字含 Summary 的也是）
        /// </summary>
        private static readonly HashSet<string> SumActions = new HashSet<string>
        {
            "all", "home", "sumHeader", "statisticsReport", "trendThirtyAvgPriceList",
            "summaryCollectDay", "summaryCollectYear", "summaryProductFeature"
        };

        /// <summary>
        /// 名字不含 list 却应答列表的动作
        /// </summary>
        private static readonly HashSet<string> ListActions = new HashSet<string>
        {
            "scan", "collect", "sale", "item", "print", "productReport", "regionReport", "sumProvince", "sumCounty",
            "sumTrend", "summaryTrendAvgPrice", "loginLog", "operationLog", "sysInfo"
        };

        /// <summary>
        /// 应答文字的动作
        /// </summary>
        private static readonly HashSet<string> TextActions = new HashSet<string> { "getOrderSetting", "video" };

        private readonly Dictionary<string, List<JObject>> _lists = new Dictionary<string, List<JObject>>();
        private readonly Dictionary<string, JObject> _singles = new Dictionary<string, JObject>();
        private long _lastId;

        public List<JObject> List(string tenant, string path)
        {
            var key = tenant + "|" + path;
            if (!_lists.TryGetValue(key, out var list)) _lists[key] = list = new List<JObject>();
            return list;
        }

        /// <summary>
        /// 各账号在该路径下的全部记录（账号, 记录）
        /// </summary>
        public IEnumerable<KeyValuePair<string, JObject>> All(string path)
        {
            return _lists.Where(p => p.Key.EndsWith("|" + path))
                .SelectMany(p => p.Value.Select(r => new KeyValuePair<string, JObject>(p.Key.Substring(0, p.Key.Length - path.Length - 1), r)))
                .ToList();
        }

        /// <summary>
        /// 单份记录（如企业信息、各项设置），由 save 写入
        /// </summary>
        public JObject Single(string tenant, string path, string name)
        {
            _singles.TryGetValue(tenant + "|" + path + "|" + name, out var single);
            return single;
        }

        public void Clear(string tenant, string path)
        {
            _lists.Remove(tenant + "|" + path);
        }

        public JObject Add(Session session, List<JObject> list, JObject fields)
        {
            var record = Merge(new JObject { ["Id"] = ++_lastId, ["AddTime"] = StandInServer.Now() }, fields);
            record["UserId"] = session.UserId;
            record["UserName"] = session.UserName;
            list.Add(record);
            return record;
        }

        /// <summary>
        /// 通用动作：按动作名的动词与形状作答
        /// </summary>
        public JToken Handle(StandInServer server, Session session, string mapping, string action, JObject fields)
        {
            var list = List(session.Tenant, mapping);
            if (action.EndsWith("Export")) return server.AddFile(Csv(Match(list, fields)), action + ".csv");
            if (action.Contains("Summary") || SumActions.Contains(action)) return Sum(Match(list, fields));
            if (action.IndexOf("list", StringComparison.OrdinalIgnoreCase) >= 0 || ListActions.Contains(action))
            {
                return Page(Match(list, fields), fields);
            }
            if (Is(action, "add", "create", "hang", "send", "sealing", "register")) return Add(session, list, fields)["Id"];
            if (action == "upload") return Add(session, list, fields).Properties().FirstOrDefault(p => !Stamps.Contains(p.Name))?.Value;
            if (Is(action, "save"))
            {
                var key = session.Tenant + "|" + mapping + "|" + action.Substring(4);
                if (!_singles.TryGetValue(key, out var single)) _singles[key] = single = new JObject { ["Id"] = ++_lastId, ["AddTime"] = StandInServer.Now() };
                return Merge(single, fields);
            }

            var keyName = KeyName(fields);
            var targets = new List<JObject>();
            if (keyName != null)
            {
                var value = fields[keyName];
                var ids = value is JArray array ? array.Select(t => t.ToString()) : value.ToString().Split(',');
                targets = list.Where(r => ids.Contains(r["Id"].ToString())).ToList();
                fields.Remove(keyName);
            }
            if (Is(action, "edit", "update", "modify"))
            {
                Need(targets).ForEach(t => Merge(t, fields));
                return null;
            }
            if (Is(action, "del", "delete", "remove") || action == "cancel")
            {
                list.RemoveAll(Need(targets).Contains);
                return null;
            }
            if (Is(action, "view", "detail", "get", "info", "first", "fetch", "copy"))
            {
                if (keyName != null) return Need(targets)[0];
                var verb = new[] { "view", "detail", "get", "info", "first", "fetch", "copy" }.First(v => action.StartsWith(v));
                var found = Single(session.Tenant, mapping, action.Substring(verb.Length)) ?? list.FirstOrDefault();
                return TextActions.Contains(action) ? found?.Properties().FirstOrDefault(p => !Stamps.Contains(p.Name))?.Value : found;
            }
            if (action == "cancelTop") fields["Top"] = 0;
            if (targets.Count > 0)
            {
                targets.ForEach(t => Merge(t, fields));
                return null;
            }
            return TextActions.Contains(action) ? null : Sum(list);
        }

        /// <summary>
        /// 动作名是某个动词，或以该动词加大写字母开头（如 delBatch、addRole）
        /// </summary>
        private static bool Is(string action, params string[] verbs)
        {
            return verbs.Any(v => action == v || action.StartsWith(v) && action.Length > v.Length && char.IsUpper(action[v.Length]));
        }

        /// <summary>
        /// 指明记录的字段：Id、IdList、ids，否则第一个以 Id 结尾的字段
        /// </summary>
        private static string KeyName(JObject fields)
        {
            var named = fields.Properties().Where(p => StandInServer.Str(fields, p.Name) != null).ToList();
            return (named.FirstOrDefault(p => new[] { "id", "idlist", "ids" }.Contains(p.Name.ToLowerInvariant()))
                    ?? named.FirstOrDefault(p => p.Name.EndsWith("Id", StringComparison.OrdinalIgnoreCase) && p.Value is JValue))?.Name;
        }

        private static List<JObject> Need(List<JObject> targets)
        {
            if (targets.Count == 0) throw new Refusal("记录不存在或已删除");
            return targets;
        }

        private static JObject Merge(JObject record, JObject fields)
        {
            foreach (var p in fields.Properties().Where(p => p.Value.Type != JTokenType.Null))
            {
                record.Properties().FirstOrDefault(o => o.Name.Equals(p.Name, StringComparison.OrdinalIgnoreCase))?.Remove();
                record[char.ToUpperInvariant(p.Name[0]) + p.Name.Substring(1)] = p.Value.DeepClone();
            }
            record["LastUpdateTime"] = StandInServer.Now();
            return record;
        }

        /// <summary>
        /// 过滤：keyword 在文字字段里出现；以 Id 结尾的条件字段相等（0 或 -1 表示不限）
        /// </summary>
        private static List<JObject> Match(List<JObject> list, JObject fields)
        {
            var keyword = StandInServer.Str(fields, "keyword");
            var filters = fields.Properties()
                .Where(p => p.Name.EndsWith("Id", StringComparison.OrdinalIgnoreCase) && p.Value is JValue)
                .Select(p => new { p.Name, Value = StandInServer.Str(fields, p.Name) })
                .Where(f => f.Value != null && f.Value != "0" && f.Value != "-1").ToList();
            return list.Where(r =>
                (keyword == null || r.Properties().Any(p => p.Value.Type == JTokenType.String && p.Value.ToString().IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                && filters.All(f => StandInServer.Str(r, f.Name) == f.Value)).ToList();
        }

        /// <summary>
        /// 分页（pageIndex 从 1 起，pageSize 缺省为全部），新记录在前
        /// </summary>
        public static JArray Page(List<JObject> list, JObject fields)
        {
            var size = StandInServer.Int(fields, "pageSize", 0);
            var index = Math.Max(1, StandInServer.Int(fields, "pageIndex", 1));
            var newest = Enumerable.Reverse(list);
            return new JArray(size > 0 ? newest.Skip((index - 1) * size).Take(size) : newest);
        }

        /// <summary>
        /// 合计：数值字段求和，条数记入各计数字段
        /// </summary>
        private static JObject Sum(List<JObject> list)
        {
            var sum = new JObject();
            foreach (var p in list.SelectMany(r => r.Properties()))
            {
                if ((p.Value.Type == JTokenType.Integer || p.Value.Type == JTokenType.Float) && !p.Name.EndsWith("Id"))
                {
                    sum[p.Name] = ((decimal?)sum[p.Name] ?? 0) + (decimal)p.Value;
                }
            }
            foreach (var name in new[] { "RecordCount", "OrderCount", "TotalCount", "Count" }) sum[name] = list.Count;
            return sum;
        }

        private static byte[] Csv(List<JObject> list)
        {
            var names = list.SelectMany(r => r.Properties().Where(p => p.Value is JValue).Select(p => p.Name)).Distinct().ToList();
            var text = new StringBuilder(string.Join(",", names)).Append("\r\n");
            foreach (var record in list)
            {
                text.Append(string.Join(",", names.Select(n => "\"" + (record[n]?.ToString() ?? "").Replace("\"", "\"\"") + "\""))).Append("\r\n");
            }
            return Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(text.ToString())).ToArray();
        }
    }
}
