// 后端服务器的替身（stand-in）：真正的后端服务器拿不到，本程序在 HttpListener 上代答客户端的接口。
// 启动：mono stubs/ValnetiaServer/bin/Debug/net48/ValnetiaServer.exe [端口] [--release 版本 zip文件]，默认端口 8095，只监听 127.0.0.1；
// 给了 --release 时，Main/Software/release 应答这个版本，其 zip 由本程序的文件存储提供下载。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValnetiaServer
{
    /// <summary>
    /// 后端服务器替身：监听、读请求、分派、回应答信封
    /// </summary>
    public class StandInServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
        private readonly object _sync = new object();
        internal readonly RecordStore Records = new RecordStore();
        internal readonly Authority Authority;
        internal readonly BizRules Rules;

        /// <summary>
        /// 监听地址，如 http://127.0.0.1:8095/
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// 启动时给出的新版本（Main/Software/release 的应答），没有时为 null
        /// </summary>
        internal JObject Release { get; private set; }

        public StandInServer(int port)
        {
            Address = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Address);
            Authority = new Authority(this);
            Rules = new BizRules(this);
        }

        public static void Main(string[] args)
        {
            var release = Array.IndexOf(args, "--release");
            var server = new StandInServer(args.Length > 0 && release != 0 ? int.Parse(args[0]) : 8095);
            if (release >= 0) server.Offer(args[release + 1], args[release + 2]);
            server.Start();
            Console.WriteLine("Valnetia 后端服务器替身已启动：" + server.Address + "（Ctrl+C 退出）");
            var exit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; exit.Set(); };
            exit.WaitOne();
            server.Stop();
        }

        public StandInServer Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = _listener.GetContext(); }
                    catch (Exception) { break; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(context));
                }
            }) { IsBackground = true }.Start();
            return this;
        }

        public void Stop()
        {
            _listener.Close();
        }

        #region 测试在进程内的调用（短信网关、支付、手机扫码都在外部；手机扫码另由 App/scan/* 经 HTTP 收下）

        /// <summary>
        /// 最近发给该手机号的短信验证码
        /// </summary>
        public string SmsCode(string phone)
        {
            lock (_sync) return Authority.Codes.TryGetValue(phone, out var code) ? code : null;
        }

        /// <summary>
        /// 支付到账：账号成为付费会员，有效期 days 天
        /// </summary>
        public void MakePaid(string phone, int days)
        {
            lock (_sync) Authority.MakePaid(phone, days);
        }

        /// <summary>
        /// 手机端扫码并确认登录
        /// </summary>
        public void ConfirmScan(string ticket, string phone)
        {
            lock (_sync) Authority.ConfirmScan(ticket, phone);
        }

        /// <summary>
        /// 消费者用手机扫了打印出的溯源码
        /// </summary>
        public void ScanTrackCode(string printCode, string provinceCode, string provinceName, string cityName, string districtName)
        {
            lock (_sync) Rules.Scan(printCode, provinceCode, provinceName, cityName, districtName);
        }

        #endregion

        /// <summary>
        /// 提供一个新版本：zip 存入文件存储，版本说明、是否强制（否）与下载地址作为 release 的应答
        /// </summary>
        private void Offer(string version, string zip)
        {
            Release = new JObject
            {
                ["Id"] = version, ["Version"] = version, ["Title"] = "Valnetia " + version, ["Description"] = "Valnetia " + version + "（" + Path.GetFileName(zip) + "）",
                ["Forced"] = 0, ["FileUrl"] = AddFile(File.ReadAllBytes(zip), Path.GetFileName(zip))
            };
        }

        /// <summary>
        /// 存一个文件供下载，返回下载地址
        /// </summary>
        internal string AddFile(byte[] bytes, string name)
        {
            var key = "files/" + (_files.Count + 1) + "/" + Uri.EscapeDataString(name);
            _files[key] = bytes;
            return Address + key;
        }

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.Trim('/');
            byte[] output;
            lock (_sync)
            {
                if (_files.TryGetValue(path, out output))
                {
                    Write(context, 200, "application/octet-stream", output);
                    return;
                }
            }
            var code = 1000;
            string mistake = null;
            JToken data = null;
            try
            {
                lock (_sync) data = Dispatch(path, ReadFields(request), request.Headers["AccessToken"])?.DeepClone();
            }
            catch (Refusal refusal)
            {
                code = refusal.Code;
                mistake = refusal.Message;
            }
            catch (Exception e)
            {
                Console.WriteLine(path + ": " + e);
                Write(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                return;
            }
            var envelope = new JObject { ["Code"] = code, ["Mistake"] = mistake, ["Data"] = data };
            Write(context, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)));
        }

        private JToken Dispatch(string path, JObject fields, string token)
        {
            var cut = path.LastIndexOf('/');
            if (cut <= 0) throw new Refusal("接口不存在：" + path);
            string mapping = path.Substring(0, cut), action = path.Substring(cut + 1);
            if (mapping == "Client/authority") return Authority.Handle(action, fields, token);
            if (path == "App/scan/confirmLogin")
            {
                Authority.ConfirmScan(Str(fields, "Ticket"), Str(fields, "Phone"));
                return null;
            }
            if (path == "App/scan/trackCode")
            {
                Rules.Scan(Str(fields, "PrintCode"), Str(fields, "ProvinceCode"), Str(fields, "ProvinceName"), Str(fields, "CityName"), Str(fields, "DistrictName"));
                return null;
            }
            var session = Authority.Session(token);
            if (session == null) throw new Refusal(8555, "登录已失效，请重新登录");
            var answer = Authority.HandleMain(session, mapping, action, fields, out var handled);
            answer = (handled ? answer : Rules.Handle(session, mapping, action, fields))?.DeepClone();
            (answer as JContainer)?.Descendants().OfType<JProperty>().Where(p => p.Name == "Password").ToList().ForEach(p => p.Remove());
            return answer;
        }

        /// <summary>
        /// 读请求：GET 查询串、表单字段、JSON 正文、multipart 文件
        /// </summary>
        private JObject ReadFields(HttpListenerRequest request)
        {
            var fields = new JObject();
            foreach (string key in request.QueryString) if (key != null) fields[key] = request.QueryString[key];
            if (!request.HasEntityBody) return fields;
            var latin1 = Encoding.GetEncoding(28591);
            string body;
            using (var reader = new StreamReader(request.InputStream, latin1)) body = reader.ReadToEnd();
            var type = request.ContentType ?? "";
            if (type.StartsWith("multipart/form-data"))
            {
                var boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
                foreach (var part in body.Split(new[] { boundary }, StringSplitOptions.None))
                {
                    var split = part.IndexOf("\r\n\r\n");
                    if (split < 0) continue;
                    var head = part.Substring(0, split);
                    var content = part.Substring(split + 4);
                    if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                    var name = Regex.Match(head, "\\bname=\"?([^\";\r\n]*)").Groups[1].Value;
                    var fileName = Regex.Match(head, "\\bfilename=\"?([^\";\r\n]*)");
                    if (name.Length == 0) continue;
                    fields[name] = fileName.Success
                        ? AddFile(latin1.GetBytes(content), Encoding.UTF8.GetString(latin1.GetBytes(fileName.Groups[1].Value)))
                        : Encoding.UTF8.GetString(latin1.GetBytes(content));
                }
                return fields;
            }
            body = Encoding.UTF8.GetString(latin1.GetBytes(body));
            if (type.StartsWith("application/json"))
            {
                var json = JToken.Parse(body);
                if (json is JObject obj) fields.Merge(obj);
                else fields["Body"] = json;
                return fields;
            }
            foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                if (kv[0].Length == 0) continue;
                fields[Unescape(kv[0])] = kv.Length > 1 ? Unescape(kv[1]) : "";
            }
            return fields;
        }

        private static string Unescape(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));

        private static void Write(HttpListenerContext context, int status, string type, byte[] bytes)
        {
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // 客户端已断开
            }
        }

        /// <summary>
        /// 取字段（不分大小写），空白当作没有
        /// </summary>
        internal static string Str(JObject fields, string name)
        {
            var value = fields.GetValue(name, StringComparison.OrdinalIgnoreCase);
            var text = value == null || value.Type == JTokenType.Null ? null : value.ToString();
            return string.IsNullOrWhiteSpace(text) ? null : text;
        }

        internal static int Int(JObject fields, string name, int fallback)
        {
            return int.TryParse(Str(fields, name), out var n) ? n : fallback;
        }

        internal static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// 拒绝：应答 Code 不为 1000，Mistake 为原因
    /// </summary>
    internal class Refusal : Exception
    {
        public int Code { get; }

        public Refusal(string mistake) : this(1001, mistake)
        {
        }

        public Refusal(int code, string mistake) : base(mistake)
        {
            Code = code;
        }
    }
}
