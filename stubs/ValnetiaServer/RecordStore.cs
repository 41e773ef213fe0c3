// 后端服务器的替身（stand-in）：记录按账号、按映射路径存放在内存里；通用的增、删、改、查、列表、合计。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using static ValnetiaServer.StandInServer;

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
        /// 名字不含 list 却应答列表的动作
        /// </summary>
        private static readonly string[] ListActions = { "print", "sysInfo" };

        /// <summary>
        /// 请求字段在应答里的另一个名字（如品种的 ImageUrl 应答为 ImgUrl）
        /// </summary>
        private static readonly Dictionary<string, string> Aliases = new Dictionary<string, string> { ["ImageUrl"] = "ImgUrl" };

        /// <summary>
        /// 记录里 前缀+Id 所指的路径：作答前补上所指记录的 前缀+Name、前缀+Phone、前缀+ImgUrl（品种规格还有 前缀+Sequence）
        /// </summary>
        private static readonly Dictionary<string, string> Joins = new Dictionary<string, string>
        {
            ["Account"] = "Main/Account", ["Stock"] = "Main/Stock", ["StockCustomer"] = "Main/Shipper", ["Shipper"] = "Main/Shipper",
            ["Product"] = "Main/Product", ["Buyer"] = "Main/Buyer", ["Farmer"] = "Main/Farmer", ["Role"] = "Main/PurchaserRole",
            ["Dept"] = "Applet/Dept", ["Staff"] = "Applet/Staff", ["PhoneBookGroup"] = "Applet/PhoneBookGroup",
            ["ProductFeature"] = "Main/Product", ["Feature"] = "Main/Product"
        };

        /// <summary>
        /// 没有记录时应答空记录（而不是 null）的查看动作
        /// </summary>
        private static readonly string[] EmptyViews = { "view", "info", "getStockConfig" };

        /// <summary>
        /// 不是过滤条件的请求字段
        /// </summary>
        private static readonly string[] NotFilters = { "keyword", "pageindex", "pagesize" };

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
            var record = Merge(new JObject { ["Id"] = ++_lastId, ["AddTime"] = Now() }, fields);
            record["UserId"] = session?.UserId;
            record["UserName"] = session?.UserName;
            record["WorkerId"] = record["WorkerId"] ?? session?.UserId;
            record["WorkerName"] = record["WorkerName"] ?? session?.UserName;
            list.Add(record);
            return record;
        }

        /// <summary>
        /// 补上记录（及其下各级记录）所指记录的名称、电话
        /// </summary>
        public void Join(string tenant, IEnumerable<JObject> records)
        {
            foreach (var record in records.SelectMany(r => r.DescendantsAndSelf()).OfType<JObject>().ToList())
            {
                foreach (var p in record.Properties().Where(p => p.Name.EndsWith("Id") && Joins.ContainsKey(p.Name.Substring(0, p.Name.Length - 2))).ToList())
                {
                    var prefix = p.Name.Substring(0, p.Name.Length - 2);
                    var id = p.Value.ToString();
                    var targets = List(tenant, Joins[prefix]);
                    var target = prefix.EndsWith("Feature")
                        ? targets.SelectMany(t => t["ProductFeatureList"] ?? new JArray()).OfType<JObject>().FirstOrDefault(f => f["Id"]?.ToString() == id)
                        : targets.FirstOrDefault(t => t["Id"].ToString() == id);
                    foreach (var suffix in new[] { "Name", "Phone", "ImgUrl", "Sequence" }.Where(x => target != null && (x != "Sequence" || prefix.EndsWith("Feature"))))
                    {
                        var value = target[prefix + suffix] ?? target[suffix];
                        if (value != null) record[prefix + suffix] = value.DeepClone();
                    }
                }
            }
        }

        /// <summary>
        /// 操作日志：记下谁在哪个模块新增、编辑、删除了什么
        /// </summary>
        private void Log(Session session, string mapping, string verb, JObject record)
        {
            var content = record?.Properties().FirstOrDefault(p => !Stamps.Contains(p.Name) && p.Value.Type == JTokenType.String)?.Value;
            Add(session, List(session.Tenant, "Main/purchaser/operationLog"), new JObject
            {
                ["ModuleTypeName"] = mapping.Substring(mapping.IndexOf('/') + 1), ["ActionTypeName"] = verb, ["Content"] = verb + " " + content
            });
        }

        /// <summary>
        /// 通用动作：按动作名的动词与形状作答
        /// </summary>
        public JToken Handle(StandInServer server, Session session, string mapping, string action, JObject fields)
        {
            var list = List(session.Tenant, mapping);
            Join(session.Tenant, list);
            if (action.EndsWith("Export")) return server.AddFile(Csv(Match(list, fields)), action + ".csv");
            if (action.Contains("Summary")) return Sum(Match(list, fields));
            if (action.IndexOf("list", StringComparison.OrdinalIgnoreCase) >= 0 || ListActions.Contains(action))
            {
                return Page(Match(list, fields), fields);
            }
            if (Is(action, "add", "create", "hang", "send", "sealing", "register"))
            {
                var added = Add(session, list, fields);
                Log(session, mapping, "新增", added);
                return added["Id"];
            }
            if (action == "upload") return Add(session, list, fields).Properties().FirstOrDefault(p => !Stamps.Contains(p.Name))?.Value;
            if (Is(action, "save"))
            {
                var key = session.Tenant + "|" + mapping + "|" + action.Substring(4);
                if (!_singles.TryGetValue(key, out var single)) _singles[key] = single = new JObject { ["Id"] = ++_lastId, ["AddTime"] = Now() };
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
                Log(session, mapping, "编辑", targets[0]);
                return null;
            }
            if (Is(action, "del", "delete", "remove") || action == "cancel")
            {
                list.RemoveAll(Need(targets).Contains);
                Log(session, mapping, "删除", targets[0]);
                return null;
            }
            if (Is(action, "view", "detail", "get", "info", "first", "fetch", "copy"))
            {
                if (keyName != null) return Need(targets)[0];
                var verb = new[] { "view", "detail", "get", "info", "first", "fetch", "copy" }.First(v => action.StartsWith(v));
                var found = Single(session.Tenant, mapping, action.Substring(verb.Length)) ?? list.FirstOrDefault() ?? (EmptyViews.Contains(action) ? new JObject() : null);
                return action == "getOrderSetting" ? found?.Properties().FirstOrDefault(p => !Stamps.Contains(p.Name))?.Value : found;
            }
            if (action == "cancelTop") fields["Top"] = 0;
            if (targets.Count > 0)
            {
                targets.ForEach(t => Merge(t, fields));
                return null;
            }
            return action == "getOrderSetting" ? null : Sum(list);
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
            var named = fields.Properties().Where(p => Str(fields, p.Name) != null).ToList();
            return (named.FirstOrDefault(p => new[] { "id", "idlist", "ids" }.Contains(p.Name.ToLowerInvariant()))
                    ?? named.FirstOrDefault(p => p.Name.EndsWith("Id", StringComparison.OrdinalIgnoreCase) && p.Value is JValue))?.Name;
        }

        private static List<JObject> Need(List<JObject> targets)
        {
            if (targets.Count == 0) throw new Refusal("记录不存在或已删除");
            return targets;
        }

        /// <summary>
        /// 写入字段；下级记录（对象数组的元素）没有 Id（或为 0）的给一个新 Id，没有 Sequence 的按次序编号
        /// </summary>
        private JObject Merge(JObject record, JObject fields)
        {
            foreach (var items in fields.Properties().Select(p => p.Value).OfType<JArray>())
            {
                var sequence = 0;
                foreach (var item in items.OfType<JObject>())
                {
                    sequence++;
                    if ((Str(item, "Id") ?? "0") == "0") item["Id"] = ++_lastId;
                    if (item["Sequence"] == null) item["Sequence"] = sequence;
                }
            }
            foreach (var p in fields.Properties().Where(p => p.Value.Type != JTokenType.Null))
            {
                record.Properties().FirstOrDefault(o => o.Name.Equals(p.Name, StringComparison.OrdinalIgnoreCase))?.Remove();
                var name = char.ToUpperInvariant(p.Name[0]) + p.Name.Substring(1);
                record[name] = p.Value.DeepClone();
                if (Aliases.TryGetValue(name, out var alias)) record[alias] = p.Value.DeepClone();
            }
            record["LastUpdateTime"] = Now();
            return record;
        }

        /// <summary>
        /// 过滤：keyword 在文字字段里出现；以 Id 结尾的字段相等（0 或 -1 为不限）；…Ids 或 …List 的值之一出现在记录（或其明细）以该名结尾的字段里；
        /// start/s、end/e 加大写开头的字段为范围（…Time/…Date 比记录里客户端写的时间字段，没有时比 AddTime；其余比以该名结尾的字段）；
        /// 记录有的其他字段：…Name 包含，其余相等（-1 为不限）
        /// </summary>
        public static List<JObject> Match(List<JObject> list, JObject fields)
        {
            var keyword = Str(fields, "keyword");
            var tests = new List<Func<JObject, bool>>();
            foreach (var p in fields.Properties().Where(p => !NotFilters.Contains(p.Name.ToLowerInvariant())))
            {
                var name = p.Name;
                var value = p.Value is JArray array ? (array.Count > 0 ? string.Join(",", array) : null) : Str(fields, name);
                var many = Regex.Match(name, p.Value is JArray ? "^(.*)List$" : "^(.*Id)s$", RegexOptions.IgnoreCase);
                if (value == null || value == "-1" || p.Value is JObject || p.Value is JArray && !many.Success) continue;
                var range = Regex.Match(name, "^(?i:(start|s)|end|e)([A-Z]\\w*)$");
                if (many.Success)
                {
                    var ids = value.Split(',');
                    tests.Add(r => r.Descendants().OfType<JProperty>().Any(f => f.Name.EndsWith(many.Groups[1].Value, StringComparison.OrdinalIgnoreCase) && ids.Contains(f.Value.ToString())));
                }
                else if (name.EndsWith("Id", StringComparison.OrdinalIgnoreCase))
                {
                    if (value != "0") tests.Add(r => Str(r, name) == value);
                }
                else if (range.Success)
                {
                    var to = range.Groups[2].Value;
                    var time = Regex.Match(to, "(Time|Date)$").Value;
                    var from = list.SelectMany(r => r.Properties()).FirstOrDefault(f => f.Name.EndsWith(time.Length > 0 ? time : to) && f.Name != "AddTime" && f.Name != "LastUpdateTime")?.Name
                               ?? (time.Length > 0 ? "AddTime" : null);
                    if (from != null) tests.Add(r => InRange(Str(r, from), value, range.Groups[1].Success));
                }
                else if (list.Any(r => r.GetValue(name, StringComparison.OrdinalIgnoreCase) != null))
                {
                    if (name.EndsWith("Name", StringComparison.OrdinalIgnoreCase)) tests.Add(r => (Str(r, name) ?? "").Contains(value));
                    else tests.Add(r => Str(r, name) == value);
                }
            }
            return list.Where(r =>
                (keyword == null || r.Properties().Any(p => p.Value.Type == JTokenType.String && p.Value.ToString().IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                && tests.All(t => t(r))).ToList();
        }

        /// <summary>
        /// 值不低于下限（start）或不高于上限（end）；只有日期的上限含当天；记录没有该时间时不限
        /// </summary>
        private static bool InRange(string have, string bound, bool start)
        {
            if (decimal.TryParse(bound, out var limit)) return decimal.TryParse(have ?? "0", out var n) && (start ? n >= limit : n <= limit);
            if (!DateTime.TryParse(bound, out var time) || have == null) return true;
            if (!DateTime.TryParse(have, out var at)) return false;
            return start ? at >= time : time.TimeOfDay == TimeSpan.Zero ? at < time.AddDays(1) : at <= time;
        }

        /// <summary>
        /// 分页（pageIndex 从 1 起，pageSize 缺省为全部），新记录在前
        /// </summary>
        public static JArray Page(List<JObject> list, JObject fields)
        {
            var size = Int(fields, "pageSize", 0);
            var index = Math.Max(1, Int(fields, "pageIndex", 1));
            var newest = Enumerable.Reverse(list);
            return new JArray(size > 0 ? newest.Skip((index - 1) * size).Take(size) : newest);
        }

        /// <summary>
        /// 行号：按应答的次序（新记录在前）从 1 编号，写入 name
        /// </summary>
        public static void Number(List<JObject> list, string name)
        {
            for (var i = 0; i < list.Count; i++) list[i][name] = list.Count - i;
        }

        /// <summary>
        /// 这些记录作为列表（分页）或导出文件（动作名以 Export 结尾）作答
        /// </summary>
        public static JToken Listed(StandInServer server, string action, List<JObject> list, JObject fields)
        {
            return action.EndsWith("Export") ? (JToken)server.AddFile(Csv(list), action + ".csv") : Page(list, fields);
        }

        /// <summary>
        /// 合计：数值字段求和，条数记入各计数字段
        /// </summary>
        public static JObject Sum(List<JObject> list)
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
