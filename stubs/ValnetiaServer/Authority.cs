// 后端服务器的替身（stand-in）：账号、短信验证码、票据、登录会话、单点登录与会员（不付费）。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using static ValnetiaServer.StandInServer;
using static ValnetiaServer.RecordStore;

namespace ValnetiaServer
{
    /// <summary>
    /// 登录会话：Tenant 为主账号（记录归属），User 为登录者
    /// </summary>
    internal class Session
    {
        public Account Account;
        public JObject Staff;
        public string Tenant => Account.Id;
        public string UserId => Staff?["Id"].ToString() ?? Account.Id;
        public string UserName => Staff != null ? Str(Staff, "StaffName") : Str(Account.Client, "Name");
        public string Device;
        public string LoginTime;

        /// <summary>
        /// 登录时本用户在其他设备上仍有效的会话的登录时间（checkSingleLogin 据此提醒），没有时为 null
        /// </summary>
        public string OtherLoginTime;

        /// <summary>
        /// 被挤下线时此后每次请求的应答（8556 他处登录、8557 密码已改、8558 手机号已换），有效时为 null
        /// </summary>
        public Refusal Displaced;
    }

    /// <summary>
    /// 主账号
    /// </summary>
    internal class Account
    {
        public string Id => Client["Id"].ToString();
        public string Phone => Client["Phone"].ToString();
        public JObject Client;
        public string Password;
        public readonly HashSet<string> Devices = new HashSet<string>();
    }

    /// <summary>
    /// 授权（Client/authority）与账号相关的 Main 接口
    /// </summary>
    internal class Authority
    {
        /// <summary>
        /// 会员类型：普通会员（新账号）、付费会员
        /// </summary>
        private const int OrdinaryMember = 0, PaidMember = 1;

        /// <summary>
        /// 基本资料里账号自己可改的字段
        /// </summary>
        private static readonly string[] ProfileFields = { "Nickname", "Avatar", "Gender", "Region", "Address", "DetailAddress", "Description" };

        /// <summary>
        /// 权限目录：客户端 UI.CheckPerms 检查的权限值，按类型分组（类型名，"权限值 名称"...）
        /// </summary>
        private static readonly string[][] Catalogue =
        {
            new[] { "采购销售", "purchaserSale:collect:select 查看收货单", "purchaserSale:collect:add 新增收货单", "purchaserSale:collect:update 修改收货单",
                "purchaserSale:collect:delete 删除收货单", "purchaserSale:collect:export 导出收货单", "purchaserSale:sale:select 查看销售单",
                "purchaserSale:sale:add 新增销售单", "purchaserSale:sale:update 修改销售单", "purchaserSale:sale:delete 删除销售单", "purchaserSale:sale:export 导出销售单" },
            new[] { "库存", "stock:in:select 查看入库单", "stock:in:add 新增入库单", "stock:in:cancel 作废入库单", "stock:out:select 查看出库单",
                "stock:out:add 新增出库单", "stock:out:cancel 作废出库单", "stock:remain 库存余量" },
            new[] { "报表", "report:statistics 采销统计", "report:profit 利润", "report:remain 余货", "report:shipperRank 货主排行", "report:trendAnalysis 趋势分析",
                "report:purchaseVolume 采购量", "report:productAnalysis 品种分析", "report:volumeComparison 量比" },
            new[] { "管理", "manage:product 品种管理", "manage:shipper 货主管理", "manage:farmer 农户管理", "manage:buyer 买家管理", "manage:stock 仓库管理",
                "manage:account 账户管理", "manage:staff 员工管理", "manage:permission 权限管理" },
            new[] { "应用", "app:tallyBook 记账本", "app:notepad 记事本", "app:contacts 通讯录", "app:attendance 考勤", "app:dailyIncome 日常收支",
                "app:remind 提醒", "app:orderTracker 订单追踪", "app:highPigeon 溯源" },
            new[] { "设置", "setting:company 企业信息", "setting:sealing 封账", "setting:account 账目设置", "setting:stock 库存设置", "setting:reset 数据清理" },
            new[] { "日志", "log:buyer 购买记录", "log:login 登录日志", "log:operation 操作日志" }
        };

        /// <summary>
        /// 会员产品表：开通会员对话框列出，支付单按选中的产品生成
        /// </summary>
        private static readonly JObject[] MemberProducts =
        {
            new JObject { ["Id"] = "1", ["Name"] = "年度会员", ["ShortName"] = "年卡", ["Remark"] = "365 天，全部功能", ["SalePrice"] = 998m, ["SavePrice"] = 200m, ["Enabled"] = 1, ["Recommended"] = 1 },
            new JObject { ["Id"] = "2", ["Name"] = "季度会员", ["ShortName"] = "季卡", ["Remark"] = "90 天，全部功能", ["SalePrice"] = 298m, ["SavePrice"] = 50m, ["Enabled"] = 1, ["Recommended"] = 0 },
            new JObject { ["Id"] = "3", ["Name"] = "月度会员", ["ShortName"] = "月卡", ["Remark"] = "30 天，全部功能", ["SalePrice"] = 108m, ["SavePrice"] = 0m, ["Enabled"] = 1, ["Recommended"] = 0 }
        };

        private readonly StandInServer _server;
        private readonly List<Account> _accounts = new List<Account>();
        private readonly Dictionary<string, JObject> _tickets = new Dictionary<string, JObject>();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly Random _random = new Random();
        private int _payOrders;
        public readonly Dictionary<string, string> Codes = new Dictionary<string, string>();

        public Authority(StandInServer server)
        {
            _server = server;
        }

        public Session Session(string token)
        {
            var session = token != null && _sessions.TryGetValue(token, out var found) ? found : null;
            if (session?.Displaced != null) throw session.Displaced;
            return session;
        }

        private Account ByPhone(string phone) => _accounts.FirstOrDefault(a => a.Phone == phone);

        #region Client/authority

        public JToken Handle(string action, JObject req, string token)
        {
            string Field(string name) => Str(req, name);
            var device = Field("DeviceId");
            switch (action)
            {
                case "sendValidCode":
                {
                    var type = Int(req, "CodeType", 0);
                    var phone = Field("Phone") ?? throw new Refusal("手机号不能为空");
                    if (type == 1 && ByPhone(phone) != null) throw new Refusal("该手机号已注册");
                    if ((type == 2 || type == 4) && ByPhone(phone) == null) throw new Refusal("该手机号未注册");
                    SendCode(phone);
                    return null;
                }
                case "sendForgetCode":
                    SendCode(Registered(Field("phone")).Phone);
                    return null;
                case "register":
                    CheckCode(Field("Phone"), Field("ValidCode"));
                    if (ByPhone(Field("Phone")) != null) throw new Refusal("该手机号已注册");
                    return NewTicket("register", Field("Phone"));
                case "registerPassword":
                {
                    var phone = Ticket(Field("Ticket"), "register")["Phone"].ToString();
                    var password = NewPassword(req, "CHANGEME");
                    if (ByPhone(phone) != null) throw new Refusal("该手机号已注册");
                    var account = new Account { Password = password, Client = new JObject
                    {
                        ["Id"] = Guid.NewGuid().ToString("N"), ["Username"] = phone, ["Phone"] = phone, ["Name"] = phone,
                        ["ClientType"] = 1, ["MemberType"] = OrdinaryMember, ["SerialNumber"] = _accounts.Count + 1,
                        ["RegisterTime"] = Now(), ["EffectiveStartTime"] = null, ["EffectiveEndTime"] = null
                    } };
                    account.Client["PurchaserId"] = account.Id;
                    account.Client["PurchaserUsername"] = phone;
                    if (device != null) account.Devices.Add(device);
                    _accounts.Add(account);
                    _tickets.Remove(Field("Ticket"));
                    return null;
                }
                case "loginPassword":
                {
                    var username = Field("Username");
                    var account = _accounts.FirstOrDefault(a => Str(a.Client, "Username") == username || a.Phone == username);
                    if (account == null) return StaffLogin(username, Field("Password"), device);
                    if (account.Password != Plain(Field("Password"))) throw new Refusal("账号或密码错误");
                    if (device == null || !account.Devices.Contains(device))
                    {
                        return new JObject
                        {
                            ["NeedDeviceVerify"] = 1, ["DeviceVerifyPhone"] = account.Phone,
                            ["DeviceVerifyTicket"] = NewTicket("device", account.Phone, device)
                        };
                    }
                    return Login(account, null, device);
                }
                case "loginPhone":
                {
                    CheckCode(Field("Phone"), Field("LoginCode"));
                    var account = ByPhone(Field("Phone"));
                    if (account == null) return new JObject { ["NeedRegister"] = 1, ["RegisterTicket"] = NewTicket("register", Field("Phone")) };
                    if (device != null) account.Devices.Add(device);
                    return Login(account, null, device);
                }
                case "loginDeviceVerifyCode":
                {
                    var ticket = Ticket(Field("Ticket"), "device");
                    var account = Registered(ticket["Phone"].ToString());
                    CheckCode(account.Phone, Field("ValidCode"));
                    _tickets.Remove(Field("Ticket"));
                    device = Str(ticket, "Device");
                    if (device != null) account.Devices.Add(device);
                    return Login(account, null, device);
                }
                case "scanCode":
                    return NewTicket("scan", null, null, Field("Secret") ?? throw new Refusal("二维码密钥不能为空"));
                case "loginScanCode":
                {
                    var ticket = Ticket(Field("Ticket"), "scan");
                    if (Str(ticket, "Secret") != Field("Secret")) throw new Refusal("二维码无效");
                    if (DateTime.Now - (DateTime)ticket["Time"] > TimeSpan.FromMinutes(5)) return new JObject { ["NeedScanLogin"] = 1, ["ScanLoginStatus"] = 3 };
                    if (Str(ticket, "Phone") == null) return new JObject { ["NeedScanLogin"] = 1, ["ScanLoginStatus"] = 0 };
                    _tickets.Remove(Field("Ticket"));
                    var account = Registered(ticket["Phone"].ToString());
                    if (device != null) account.Devices.Add(device);
                    var answer = Login(account, null, device);
                    answer["ScanLoginStatus"] = 1;
                    return answer;
                }
                case "checkLogin":
                {
                    var session = Session(token) ?? throw new Refusal(8555, "登录已失效，请重新登录");
                    var password = session.Staff != null ? Str(session.Staff, "Password") : session.Account.Password;
                    if (password != Plain(Field("Password"))) throw new Refusal("密码错误");
                    return null;
                }
                case "reLogin":
                {
                    var session = Session(token) ?? throw new Refusal(8555, "登录已失效，请重新登录");
                    return Answer(token, session);
                }
                case "logout":
                    _sessions.Remove(token ?? "");
                    return null;
                case "findPassword":
                    CheckCode(Registered(Field("Phone")).Phone, Field("ValidCode"));
                    return NewTicket("password", Field("Phone"));
                case "findNewPassword":
                {
                    var account = Registered(Ticket(Field("Ticket"), "password")["Phone"].ToString());
                    account.Password = NewPassword(req, "YOUR_KEY");
                    Displace(account, null, new Refusal(8557, "登录密码已在其他地方修改，请重新登录"));
                    if (device != null) account.Devices.Add(device);
                    _tickets.Remove(Field("Ticket"));
                    return null;
                }
                case "findUsername":
                    CheckCode(Registered(Field("Phone")).Phone, Field("ValidCode"));
                    return NewTicket("username", Field("Phone"));
                case "findNewUsername":
                {
                    var account = Registered(Ticket(Field("Ticket"), "username")["Phone"].ToString());
                    var phone = Field("Phone") ?? throw new Refusal("手机号不能为空");
                    CheckCode(phone, Field("ValidCode"));
                    if (ByPhone(phone) != null) throw new Refusal("该手机号已注册");
                    account.Client["Phone"] = account.Client["Username"] = account.Client["PurchaserUsername"] = phone;
                    Displace(account, null, new Refusal(8558, "登录手机号已在其他地方更换，请重新登录"));
                    if (device != null) account.Devices.Add(device);
                    _tickets.Remove(Field("Ticket"));
                    return null;
                }
                default:
                    throw new Refusal("接口不存在：Client/authority/" + action);
            }
        }

        /// <summary>
        /// 子账号（主账号在 Main/PurchaserStaff 里建的员工）登录，权限取自其角色
        /// </summary>
        private JToken StaffLogin(string username, string password, string device)
        {
            var staff = _server.Records.All("Main/PurchaserStaff").FirstOrDefault(p => username != null
                && (StaffUsername(_accounts.First(a => a.Id == p.Key), p.Value) == username || Str(p.Value, "StaffPhone") == username));
            if (staff.Value == null || Str(staff.Value, "Password") != Plain(password)) throw new Refusal("账号或密码错误");
            if (Int(staff.Value, "Status", 1) == 0) throw new Refusal("该账号已停用，请联系主账号");
            return Login(_accounts.First(a => a.Id == staff.Key), staff.Value, device);
        }

        /// <summary>
        /// 子账号用户名：主账号用户名:员工编号
        /// </summary>
        private static string StaffUsername(Account account, JObject staff)
        {
            return Str(account.Client, "PurchaserUsername") + ":" + Str(staff, "StaffCode");
        }

        /// <summary>
        /// 权限目录（类型下列权限），selected 中的权限 id 标为选中
        /// </summary>
        private static JArray PermissionTypes(JToken selected)
        {
            var ids = new HashSet<string>((selected as JArray ?? new JArray()).Select(t => t.ToString()));
            var id = 0;
            return new JArray(Catalogue.Select((row, i) => new JObject
            {
                ["Id"] = (i + 1).ToString(), ["Name"] = row[0],
                ["SysPermissionList"] = new JArray(row.Skip(1).Select(perm => new JObject
                {
                    ["Id"] = (++id).ToString(), ["PermsName"] = perm.Substring(perm.IndexOf(' ') + 1),
                    ["PermsValue"] = perm.Substring(0, perm.IndexOf(' ')), ["PermsCode"] = perm.Substring(0, perm.IndexOf(':')),
                    ["PermsTypeId"] = (i + 1).ToString(), ["Selected"] = ids.Contains(id.ToString()) ? 1 : 0
                }).ToList())
            }).ToList());
        }

        private JObject Login(Account account, JObject staff, string device)
        {
            var session = new Session { Account = account, Staff = staff, Device = device, LoginTime = Now() };
            var others = _sessions.Values.Where(s => s.Displaced == null && s.UserId == session.UserId && s.Device != device).ToList();
            session.OtherLoginTime = others.Select(s => s.LoginTime).Max();
            others.ForEach(s => s.Displaced = new Refusal(8556, "您的账号已在其他设备登录"));
            var token = Guid.NewGuid().ToString("N");
            _sessions[token] = session;
            var log = new JObject { ["DeviceDriver"] = device, ["DeviceStatus"] = 1, ["IpAddress"] = "127.0.0.1" };
            _server.Records.Add(session, _server.Records.List(account.Id, "Main/purchaser/loginLog"), log);
            return Answer(token, session);
        }

        /// <summary>
        /// 登录应答：令牌、登录者、企业、权限，均为账号现有的
        /// </summary>
        private JObject Answer(string token, Session session)
        {
            var account = session.Account;
            var client = (JObject)account.Client.DeepClone();
            var permissions = new JArray();
            if (session.Staff != null)
            {
                var staff = session.Staff;
                client["Id"] = staff["Id"];
                client["Name"] = client["Nickname"] = Str(staff, "StaffName");
                client["Username"] = Str(staff, "StaffCode") ?? Str(staff, "StaffPhone");
                client["Phone"] = Str(staff, "StaffPhone");
                client["ClientType"] = 2;
                var role = _server.Records.List(account.Id, "Main/PurchaserRole").FirstOrDefault(r => r["Id"].ToString() == Str(staff, "RoleId"));
                var granted = PermissionTypes(role?["PermissionIdList"]).SelectMany(t => t["SysPermissionList"]).Where(p => (int)p["Selected"] == 1);
                foreach (JObject permission in granted) permissions.Add(new JObject(permission.Properties().Where(p => p.Name != "Selected")));
            }
            return new JObject
            {
                ["AccessToken"] = token,
                ["LoginClient"] = client,
                ["LoginCompany"] = _server.Records.Single(account.Id, "Main/PurchaserCompany", "")?.DeepClone(),
                ["PermissionList"] = permissions
            };
        }

        #endregion

        #region Main 下与账号相关的接口

        /// <summary>
        /// 账号、会员、单点登录、验证码相关的 Main 接口；其余交给通用记录库（handled 为 false）
        /// </summary>
        public JToken HandleMain(Session session, string mapping, string action, JObject req, out bool handled)
        {
            var account = session.Account;
            handled = true;
            if (action.StartsWith("send") && action.EndsWith("Code"))
            {
                SendCode(account.Phone);
                return null;
            }
            if (mapping + "/" + action == "Main/purchaser/editPassword") NewPassword(req);
            if (req.GetValue("ValidCode", StringComparison.OrdinalIgnoreCase) != null)
            {
                CheckCode(account.Phone, Str(req, "ValidCode"));
                req.Remove(req.Properties().First(p => p.Name.Equals("ValidCode", StringComparison.OrdinalIgnoreCase)).Name);
            }
            var roles = _server.Records.List(account.Id, "Main/PurchaserRole");
            var staffs = _server.Records.List(account.Id, "Main/PurchaserStaff");
            switch (mapping + "/" + action)
            {
                case "Main/PurchaserRole/rolePermission":
                    return new JObject
                    {
                        ["SysPermissionTypeList"] = PermissionTypes(null),
                        ["PurchaserRoleList"] = new JArray(Enumerable.Reverse(roles).Select(r => new JObject(r.Properties()) { ["SysPermissionTypeList"] = PermissionTypes(r["PermissionIdList"]) }))
                    };
                case "Main/PurchaserRole/addRole":
                case "Main/PurchaserRole/editRole":
                    if (roles.Any(r => Str(r, "RoleName") == Str(req, "RoleName") && r["Id"].ToString() != Str(req, "RoleId")))
                    {
                        throw new Refusal("角色名称已存在");
                    }
                    break;
                case "Main/PurchaserRole/delRole":
                    if (staffs.Any(p => Str(p, "RoleId") == Str(req, "roleId"))) throw new Refusal("该角色下还有员工，不能删除");
                    break;
                case "Main/PurchaserStaff/add":
                case "Main/PurchaserStaff/edit":
                {
                    var id = Str(req, "Id");
                    if (staffs.Any(p => Str(p, "StaffCode") == Str(req, "StaffCode") && p["Id"].ToString() != id)) throw new Refusal("员工编号已存在");
                    if (id == null || Str(req, "Password") != null) req["Password"] = NewPassword(req);
                    req.Remove("ConfirmPassword");
                    break;
                }
            }
            foreach (var staff in staffs) staff["Username"] = StaffUsername(account, staff);
            switch (mapping + "/" + action)
            {
                case "Main/Common/checkMemberInfo":
                {
                    var end = Str(account.Client, "EffectiveEndTime");
                    var left = end == null ? TimeSpan.Zero : DateTime.Parse(end) - DateTime.Now;
                    return new JObject
                    {
                        ["MemberType"] = account.Client["MemberType"], ["Exceed"] = end == null ? 0 : left > TimeSpan.Zero ? 1 : 2,
                        ["RemainDay"] = Math.Max(0, (long)left.TotalDays),
                        ["EffectiveStartTime"] = account.Client["EffectiveStartTime"], ["EffectiveEndTime"] = end
                    };
                }
                case "Main/Common/checkOrderPower":
                {
                    var end = Str(account.Client, "EffectiveEndTime");
                    if (end == null || DateTime.Parse(end) < DateTime.Now) throw new Refusal(20303, "您还不是付费会员，请先开通会员");
                    return null;
                }
                case "Main/purchaser/checkSingleLogin":
                    return new JObject { ["Status"] = session.OtherLoginTime == null ? 0 : 1, ["LoginTime"] = session.OtherLoginTime };
                case "Main/purchaser/listMemberProduct":
                    return new JArray(MemberProducts);
                case "Main/purchaser/createMemberPayOrder":
                {
                    var product = MemberProducts.FirstOrDefault(p => Str(p, "Id") == Str(req, "memberProductId")) ?? throw new Refusal("会员产品不存在");
                    var id = (++_payOrders).ToString();
                    var sn = "HY" + DateTime.Now.ToString("yyyyMMdd") + id.PadLeft(5, '0');
                    // 支付服务不在这里：支付地址是替身文件存储里的一段说明，订单始终未支付
                    var payPage = Encoding.UTF8.GetBytes("支付服务不在此处（后端服务器替身）：订单 " + sn + " 未支付");
                    return new JObject
                    {
                        ["Id"] = id, ["Sn"] = sn, ["MemberProductId"] = product["Id"], ["MemberProductName"] = product["Name"], ["MemberProductShortName"] = product["ShortName"],
                        ["SalePrice"] = product["SalePrice"], ["SavePrice"] = product["SavePrice"], ["PayUrl"] = _server.AddFile(payPage, "pay-" + sn + ".txt")
                    };
                }
                case "Main/purchaser/checkMemberOrderStatus":
                    return 0;
                case "Main/purchaser/loginLog":
                {
                    var logs = _server.Records.List(account.Id, "Main/purchaser/loginLog").Where(r => Str(r, "UserId") == session.UserId).ToList();
                    return Page(Match(logs, new JObject { ["DeviceStatus"] = req["Device"], ["StartTime"] = req["StartTime"], ["EndTime"] = req["EndTime"] }), req);
                }
                case "Main/purchaser/operationLog":
                    return Page(Match(_server.Records.List(account.Id, mapping + "/" + action), req), req);
                case "Main/purchaser/baseInfo":
                    return session.Staff == null ? account.Client : null;
                case "Main/purchaser/editBaseInfo":
                case "Main/purchaser/saveAvatar":
                    if (session.Staff != null) throw new Refusal("子账号不能修改主账号资料");
                    foreach (var name in ProfileFields.Where(n => req.GetValue(n, StringComparison.OrdinalIgnoreCase) is JToken t && t.Type != JTokenType.Null)) account.Client[name] = req.GetValue(name, StringComparison.OrdinalIgnoreCase);
                    return action == "saveAvatar" ? account.Client["Avatar"] : null;
                case "Main/purchaser/editPassword":
                    account.Password = NewPassword(req);
                    Displace(account, session, new Refusal(8557, "登录密码已在其他地方修改，请重新登录"));
                    return new JObject { ["Phone"] = account.Phone, ["ChangeTime"] = Now() };
                case "Main/purchaser/editPhone":
                {
                    var phone = Str(req, "Phone") ?? throw new Refusal("手机号不能为空");
                    CheckCode(account.Phone, Str(req, "OldValidCode"));
                    CheckCode(phone, Str(req, "NewValidCode"));
                    if (ByPhone(phone) != null) throw new Refusal("该手机号已注册");
                    account.Client["Phone"] = account.Client["Username"] = account.Client["PurchaserUsername"] = phone;
                    Displace(account, session, new Refusal(8558, "登录手机号已在其他地方更换，请重新登录"));
                    return new JObject { ["Phone"] = phone, ["ChangeTime"] = Now() };
                }
                case "Main/Software/clearConfirm":
                    return new JObject { ["Ticket"] = NewTicket("clear", account.Phone) };
                case "Main/Software/clear":
                    Ticket(Str(req, "Ticket"), "clear");
                    if (Str(req, "ConfirmWord") != "确认清除") throw new Refusal("请输入“确认清除”");
                    _tickets.Remove(Str(req, "Ticket"));
                    var clears = new Dictionary<string, string[]>
                    {
                        ["ExchangeOrderClear"] = new[] { "Main/CollectOrder", "Main/SaleOrder" },
                        ["StockOrderClear"] = new[] { "Main/StockInOrder", "Main/StockOutOrder" },
                        ["StockClear"] = new[] { "Main/Stock" }, ["ProductClear"] = new[] { "Main/Product" }, ["ShipperClear"] = new[] { "Main/Shipper" },
                        ["UsernameClear"] = new[] { "Main/PurchaserStaff" }
                    };
                    foreach (var clear in clears.Where(c => Int(req, c.Key, 0) == 1)) foreach (var path in clear.Value) _server.Records.Clear(account.Id, path);
                    return null;
            }
            handled = false;
            return null;
        }

        #endregion

        #region 验证码、票据、密码

        private void SendCode(string phone)
        {
            var code = _random.Next(100000, 1000000).ToString();
            Codes[phone] = code;
            Console.WriteLine("[短信] " + phone + " 验证码：" + code);
        }

        private void CheckCode(string phone, string code)
        {
            if (code == null) throw new Refusal("验证码不能为空");
            if (phone == null || !Codes.TryGetValue(phone, out var sent) || sent != code) throw new Refusal("验证码错误");
            Codes.Remove(phone);
        }

        /// <summary>
        /// 挤下线：主账号（子账号的会话除外）除 keep 外仍有效的会话，此后每次请求以 refusal 作答
        /// </summary>
        private void Displace(Account account, Session keep, Refusal refusal)
        {
            foreach (var s in _sessions.Values.Where(s => s.Account == account && s.Staff == null && s != keep && s.Displaced == null)) s.Displaced = refusal;
        }

        private Account Registered(string phone)
        {
            return ByPhone(phone ?? "") ?? throw new Refusal("该手机号未注册");
        }

        private string NewTicket(string kind, string phone, string device = null, string secret = null)
        {
            var ticket = Guid.NewGuid().ToString("N");
            _tickets[ticket] = new JObject { ["Kind"] = kind, ["Phone"] = phone, ["Device"] = device, ["Secret"] = secret, ["Time"] = DateTime.Now };
            return ticket;
        }

        private JObject Ticket(string ticket, string kind)
        {
            if (ticket == null || !_tickets.TryGetValue(ticket, out var found) || found["Kind"].ToString() != kind) throw new Refusal("票证无效或已过期，请返回上一页");
            return found;
        }

        /// <summary>
        /// 新密码：客户端注册时用 DES（密钥 CHANGEME）、找回时用 DES（密钥 YOUR_KEY）、其余用 AES 加密发来，存明文
        /// </summary>
        private static string NewPassword(JObject req, string desKey = null)
        {
            var password = Plain(Str(req, "Password") ?? throw new Refusal("密码不能为空"), desKey);
            if (password != Plain(Str(req, "ConfirmPassword"), desKey)) throw new Refusal("两次密码输入不一致");
            return password;
        }

        /// <summary>
        /// 解密客户端发来的密码（AES-128-CBC，密钥与向量为 ValnetiaSeldaTro；或 DES-CBC，密钥与向量为 desKey 的前 8 字节）
        /// </summary>
        private static string Plain(string sent, string desKey = null)
        {
            if (sent == null) return null;
            try
            {
                var data = Convert.FromBase64String(sent);
                var key = Encoding.UTF8.GetBytes(desKey ?? "ValnetiaSeldaTro");
                SymmetricAlgorithm cipher = desKey == null ? (SymmetricAlgorithm)Aes.Create() : DES.Create();
                Array.Resize(ref key, desKey == null ? 16 : 8);
                using (cipher)
                using (var decryptor = cipher.CreateDecryptor(key, key))
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                throw new Refusal("密码格式错误");
            }
        }

        #endregion

        #region 测试在进程内的调用（ConfirmScan 另由 App/scan/confirmLogin 经 HTTP 调用）

        public void MakePaid(string phone, int days)
        {
            var client = Registered(phone).Client;
            client["MemberType"] = PaidMember;
            client["EffectiveStartTime"] = Now();
            client["EffectiveEndTime"] = DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss");
        }

        public void ConfirmScan(string ticket, string phone)
        {
            Ticket(ticket, "scan")["Phone"] = Registered(phone).Phone;
        }

        #endregion
    }
}
