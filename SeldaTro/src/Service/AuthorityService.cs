/*
 * Wraps the client's account-related server calls (password, code, scan and refresh logins,
 * logout, registration, sending verification codes, and password and username recovery) and turns
 * each raw reply into a BizVo result. Most methods build a request object, often stamped with the
 * device id from GBiz.DeviceService, send it through the injected AuthorityHttpService, and then
 * check in a fixed order: a null reply, the HTTP status, a null body, and the business code, where
 * only 1000 counts as success. Successful login replies go to handleLogin. Unless the server asks
 * for a further step, handleLogin replaces the stored user, company and permission records in the
 * LiteDB store and then initialises LocalSession from the same objects. A last group of methods
 * keeps a remembered account name in a separate local collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Lite;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.Auth;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using LiteDB;

namespace SeldaTro.Service
{
    /// <summary>
    /// Registered through the InjectService attribute. Its only instance state is the injected HTTP
    /// client; all session data it writes goes to LocalSession and the LiteDB store.
    /// </summary>
    [InjectService]
    public class AuthorityService
    {
        /// <summary>
        /// Filled by the injection framework through InjectProperty. Every method here that talks
        /// to the server dereferences it, so it must be set before any of them runs.
        /// </summary>
        [InjectProperty]
        public AuthorityHttpService AuthorityHttpService { get; set; }

        /**
         * 检查权限
         */
        public BizVo CheckValidLogin(string password)
        {
            var loginCheckReqRo = new LoginCheckReqRO();
            loginCheckReqRo.Password = password;
            // Reads the username from LocalSession, so this check only makes sense once a login
            // has filled the session; only the password comes from the caller.
            loginCheckReqRo.Username = LocalSession.Username;
            loginCheckReqRo.DeviceId = GBiz.DeviceService.GetDeviceId();
            var rrc = AuthorityHttpService.CheckLogin(loginCheckReqRo);
            // Only this method groups a 408 status with a missing reply. Both are reported as the
            // network error with code 1500, so a request timeout reaches the caller as a
            // connectivity problem rather than a server error.
            if (rrc == null || rrc.StatusCode == 408)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any other status that is not 200, such as 500, gives only the generic server-error
            // message, with no business code attached.
            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            // Only business code 1000 is success. Any other code is passed on together with the
            // server's Mistake text, so the caller can branch on the code.
            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            // No local state is touched; the check neither reads nor writes the LiteDB store.
            return BizVo.Success();
        }

        /**
         *
         * 密码登录
         */
        public BizVo<LoginRespVo> Login(string username, string password)
        {
            var loginPasswordReqRo = new LoginPasswordReqRO();
            loginPasswordReqRo.Password = password;
            loginPasswordReqRo.Username = username;
            loginPasswordReqRo.DeviceId = GBiz.DeviceService.GetDeviceId();
            // Unlike CheckValidLogin, there is no 408 check here, so a timeout status falls into
            // the generic server-error branch below.
            var rrc = AuthorityHttpService.LoginPassword(loginPasswordReqRo);

            if (rrc == null)
            {
                return BizVo.Failure<LoginRespVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<LoginRespVo>(rrp.Code, rrp.Mistake);
            }

            // handleLogin runs only when the code is 1000. Its result may still be an intermediate
            // state (register, device verify or scan) rather than a finished login, so callers
            // must inspect the flags in the returned LoginRespVo.
            return BizVo.Success(handleLogin(rrp.Data));
        }

        /**
         *
         * 验证码登录
         */
        public BizVo<LoginRespVo> LoginByCode(string username, string loginCode)
        {
            var loginPhoneReqRo = new LoginPhoneReqRO();
            // The caller's username argument is sent to the server as Phone; this request carries
            // no password, only the login code and device id.
            loginPhoneReqRo.Phone = username;
            loginPhoneReqRo.LoginCode = loginCode;
            loginPhoneReqRo.DeviceId = GBiz.DeviceService.GetDeviceId();
            var rrc = AuthorityHttpService.LoginPhone(loginPhoneReqRo);

            if (rrc == null)
            {
                return BizVo.Failure<LoginRespVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<LoginRespVo>(rrp.Code, rrp.Mistake);
            }

            // Same success path as Login: handleLogin decides whether the local session is rebuilt
            // or a further step is reported.
            return BizVo.Success(handleLogin(rrp.Data));
        }

        /**
         * 获取二维码登录码
         */
        public BizVo<String> ScanLoginCode()
        {
            // The secret is the GenerateMD5 result of a fixed string, so it is the same on every
            // call and matches the one LoginByScan computes.
            var secret = CommonUtils.GenerateMD5("SCAN_LOGIN_SECRET_PLACEHOLDER");
            var scanCodeReqRo = new ScanCodeReqRO();
            scanCodeReqRo.Secret = secret;
            var rrc = AuthorityHttpService.ScanCode(scanCodeReqRo);
            if (rrc == null)
            {
                return BizVo.Failure<String>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<String>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<String>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<String>(rrp.Code, rrp.Mistake);
            }

            // Returns the server's Data string unchanged; no local state changes.
            return BizVo.Success(rrp.Data);
        }

        /**
         *
         * 扫码登录
         */
        public BizVo<LoginRespVo> LoginByScan(string ticket)
        {
            var scanCodeLoginReqRo = new ScanCodeLoginReqRO();
            // Recomputes the same fixed-string digest as ScanLoginCode, so both scan requests
            // carry the same secret.
            scanCodeLoginReqRo.Secret = CommonUtils.GenerateMD5("SCAN_LOGIN_SECRET_PLACEHOLDER");
            scanCodeLoginReqRo.Ticket = ticket;
            scanCodeLoginReqRo.DeviceId = GBiz.DeviceService.GetDeviceId();
            var rrc = AuthorityHttpService.LoginScanCode(scanCodeLoginReqRo);

            if (rrc == null)
            {
                return BizVo.Failure<LoginRespVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<LoginRespVo>(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success(handleLogin(rrp.Data));
        }

        /**
         *
         * 退出
         */
        public BizVo Logout()
        {
            // Sends no request object, and neither clears LocalSession nor deletes the LiteDB
            // records; only the outcome of the server call is reported.
            var rrc = AuthorityHttpService.Logout();
            if (rrc == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success();
        }

        public BizVo<LoginRespVo> ReLogin()
        {
            var reqObj = new LoginRefreshReqRO();
            // Refreshes the login with the username already held in LocalSession plus the device
            // id, and no password. On success, handleLogin rewrites the stored session just as a
            // fresh login does.
            reqObj.Username = LocalSession.Username;
            reqObj.DeviceId = GBiz.DeviceService.GetDeviceId();
            var rrc = AuthorityHttpService.ReLogin(reqObj);

            if (rrc == null)
            {
                return BizVo.Failure<LoginRespVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<LoginRespVo>(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success(handleLogin(rrp.Data));
        }

        public BizVo<LoginRespVo> LoginDeviceVerifyCode(string ticket, string phone, string validCode)
        {
            // Carries the ticket, phone and code but, unlike the login requests above, no device
            // id.
            var reqObj = new LoginDeviceVerifyCodeReqRO();
            reqObj.Ticket = ticket;
            reqObj.Phone = phone;
            reqObj.ValidCode = validCode;
            var rrc = AuthorityHttpService.LoginDeviceVerifyCode(reqObj);

            if (rrc == null)
            {
                return BizVo.Failure<LoginRespVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<LoginRespVo>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<LoginRespVo>(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success(handleLogin(rrp.Data));
        }


        /// <summary>
        /// Turns a successful login payload into a LoginRespVo and, when no further step is
        /// pending, rebuilds the local session. The seven flag and ticket fields are copied first
        /// so the caller receives them in every case. loginRespRo must be non-null, and on the full
        /// path its LoginClient must be too, since both are read directly.
        /// </summary>
        public LoginRespVo handleLogin(LoginRespRO loginRespRo)
        {
            var loginRespVo = new LoginRespVo();
            loginRespVo.NeedScanLogin = loginRespRo.NeedScanLogin;
            loginRespVo.ScanLoginStatus = loginRespRo.ScanLoginStatus;
            loginRespVo.NeedRegister = loginRespRo.NeedRegister;
            loginRespVo.RegisterTicket = loginRespRo.RegisterTicket;
            loginRespVo.NeedDeviceVerify = loginRespRo.NeedDeviceVerify;
            loginRespVo.DeviceVerifyTicket = loginRespRo.DeviceVerifyTicket;
            loginRespVo.DeviceVerifyPhone = loginRespRo.DeviceVerifyPhone;

            // A value of 1 in any of the three Need flags makes the method return before touching
            // the cache or database, so the earlier local session stays as it was. For example,
            // NeedRegister 0 and NeedDeviceVerify 1 return at once with DeviceVerifyTicket and
            // DeviceVerifyPhone filled in.
            if (loginRespRo.NeedRegister == 1 || loginRespRo.NeedDeviceVerify == 1 || loginRespRo.NeedScanLogin == 1)
            {
                return loginRespVo;
            }

            // Clears the LocalSession cache ahead of the rewrite; LocalSession.Init at the end
            // fills it again from the records built here.
            LocalSession.ClearCache();
            // These three objects are created outside the using block because they go to
            // LocalSession.Init after the database is closed. If no company arrives, the empty
            // PurchaserCompanyLite is still passed on.
            var permissionList = new List<PermissionLite>();
            var userLite = new AuthUserLite();
            var purchaserCompanyLite = new PurchaserCompanyLite();
            using (LiteDatabase dao = DbCenterUtils.Open())
            {
                var userLiteCollection = dao.GetCollection<AuthUserLite>("AuthUser");
                // The AuthUser collection is emptied before the new user is built, so after a full
                // run it holds just the one row inserted below.
                userLiteCollection.DeleteAll();

                var loginClientRo = loginRespRo.LoginClient;
                // A new local id is generated on every login; the server's client id is kept
                // separately as WorkerId.
                userLite.Id = IdUtils.SimpleGuid();
                // A missing ClientType counts as 1. Type 1 gets the fixed worker name 主账号, and any
                // other type reuses the client's Name. For example, ClientType null gives
                // LoginType 1 with WorkerName 主账号, while ClientType 2 gives LoginType 2 with
                // WorkerName equal to Name.
                userLite.LoginType = loginClientRo.ClientType ?? 1;
                userLite.Name = loginClientRo.Name;
                userLite.Username = loginClientRo.Username;
                userLite.WorkerId = loginClientRo.Id;
                if (userLite.LoginType == 1)
                {
                    userLite.WorkerName = "主账号";
                }
                else
                {
                    userLite.WorkerName = loginClientRo.Name;
                }

                userLite.Nickname = loginClientRo.Nickname;
                userLite.SerialNumber = loginClientRo.SerialNumber;
                // The access token comes from the top-level payload, not from LoginClient, and is
                // stored on the user row.
                userLite.AccessToken = loginRespRo.AccessToken;
                userLite.PurchaserId = loginClientRo.PurchaserId;
                // MemberType falls back to 0 and Gender below falls back to 1 when the server
                // sends null.
                userLite.MemberType = loginClientRo.MemberType ?? 0;

                userLite.EffectiveStartTime = loginClientRo.EffectiveStartTime;
                userLite.EffectiveEndTime = loginClientRo.EffectiveEndTime;
                userLite.PurchaserUsername = loginClientRo.PurchaserUsername;
                userLite.Phone = loginClientRo.Phone;
                userLite.Avatar = loginClientRo.Avatar;
                userLite.Description = loginClientRo.Description;
                userLite.Address = loginClientRo.Address;
                userLite.Region = loginClientRo.Region;
                userLite.Gender = loginClientRo.Gender ?? 1;
                userLite.DetailAddress = loginClientRo.DetailAddress;
                userLite.RegisterTime = loginClientRo.RegisterTime;

                var purchaserCompanyLiteCollection = dao.GetCollection<PurchaserCompanyLite>("PurchaserCompany");
                // The company collection is wiped even when no company is sent, so a login without
                // LoginCompany leaves it empty and the user's Company fields unset.
                purchaserCompanyLiteCollection.DeleteAll();
                var loginCompanyRo = loginRespRo.LoginCompany;
                if (loginCompanyRo != null)
                {
                    purchaserCompanyLite.Id = loginCompanyRo.Id;
                    purchaserCompanyLite.CompanyName = loginCompanyRo.CompanyName;
                    purchaserCompanyLite.Address = loginCompanyRo.Address;
                    purchaserCompanyLite.Avatar = loginCompanyRo.Avatar;
                    purchaserCompanyLite.Contact = loginCompanyRo.Contact;
                    purchaserCompanyLite.Region = loginCompanyRo.Region;
                    purchaserCompanyLite.Description = loginCompanyRo.Description;
                    purchaserCompanyLite.Phone = loginCompanyRo.Phone;
                    purchaserCompanyLite.FullAddress = loginCompanyRo.FullAddress;
                    // The company's avatar, name, contact, phone, full address and region are also
                    // copied onto the user record, so the stored user row carries them itself.
                    userLite.CompanyAvatar = loginCompanyRo.Avatar;
                    userLite.CompanyName = loginCompanyRo.CompanyName;
                    userLite.CompanyContact = loginCompanyRo.Contact;
                    userLite.CompanyContactPhone = loginCompanyRo.Phone;
                    userLite.CompanyFullAddress = loginCompanyRo.FullAddress;
                    userLite.CompanyRegion = loginCompanyRo.Region;
                    purchaserCompanyLiteCollection.Insert(purchaserCompanyLite);
                }

                // The user is inserted only after the company block, so the copied Company fields
                // are part of the stored row; inserting earlier would save the user without them.
                userLiteCollection.Insert(userLite);

                var permissionLiteCollection = dao.GetCollection<PermissionLite>("PurchaserPermission");
                // Permissions are replaced as a whole. With a null PermissionList the collection
                // stays empty and LocalSession receives an empty list.
                permissionLiteCollection.DeleteAll();
                var permissionRespRos = loginRespRo.PermissionList;
                if (permissionRespRos != null)
                {
                    foreach (var permissionRespRo in permissionRespRos)
                    {
                        var permissionLite = new PermissionLite();
                        permissionLite.Id = permissionRespRo.Id;
                        permissionLite.PermsName = permissionRespRo.PermsName;
                        permissionLite.PermsValue = permissionRespRo.PermsValue;
                        permissionLite.PermsCode = permissionRespRo.PermsCode;
                        permissionLite.PermsTypeId = permissionRespRo.PermsTypeId;
                        permissionList.Add(permissionLite);
                    }

                    // InsertBulk writes the list in batches of 5000 documents; 12000 permissions,
                    // for example, would go in batches of 5000, 5000 and 2000.
                    permissionLiteCollection.InsertBulk(permissionList, 5000);
                }
            }

            // Runs after the using block has disposed the database and hands over the same
            // in-memory objects that were just stored, so the session and the LiteDB copy match.
            LocalSession.Init(userLite, purchaserCompanyLite, permissionList);
            return loginRespVo;
        }

        /**
         *
         * 注册
         */
        public BizVo RegisterPassword(string ticket, string password, string confirmPassword)
        {
            var registerPasswordReqRo = new RegisterPasswordReqRO();
            registerPasswordReqRo.Ticket = ticket;
            registerPasswordReqRo.Password = password;
            registerPasswordReqRo.ConfirmPassword = confirmPassword;
            // Password and ConfirmPassword are both sent as given; nothing here compares them.
            registerPasswordReqRo.DeviceId = GBiz.DeviceService.GetDeviceId();
            var rrc = AuthorityHttpService.RegisterPassword(registerPasswordReqRo);

            // This method and those after it report a missing reply with a message alone, prefixed
            // by 请求出错, instead of the code 1500 the login methods attach.
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success();
        }

        /**
         *
         * 注册
         */
        public BizVo<String> Register(string phone, string validCode)
        {
            // Sends only phone and code, with no device id, and returns the server's Data string
            // on success.
            var registerPasswordReqRo = new RegisterClientReqRO();
            registerPasswordReqRo.Phone = phone;
            registerPasswordReqRo.ValidCode = validCode;
            var rrc = AuthorityHttpService.Register(registerPasswordReqRo);

            if (rrc == null)
            {
                return BizVo.Failure<String>("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<String>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<String>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<String>(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success(rrp.Data);
        }

        public BizVo SendRegisterCode(string phone)
        {
            var sendValidCodeReqObj = new SendValidCodeReqRO();
            sendValidCodeReqObj.Phone = phone;
            // CodeType tells the server what the code is for. In this class, SendRegisterCode
            // sends 1, SendEditPasswordCode 2, SendFindUsernameCode, SendFindNewUsernameCode and
            // SendEditPhoneCode 3, SendDeviceVerifyValidCode 4, and SendLoginValidCode 5.
            sendValidCodeReqObj.CodeType = 1;
            var rrc = AuthorityHttpService.SendValidCode(sendValidCodeReqObj);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success();
        }

        /**
         *
         * 发送重置密码验证码
         */
        public BizVo SendForgetCode(string phone)
        {
            // Passes the bare phone string to its own endpoint rather than a SendValidCodeReqRO,
            // so no CodeType is set on this path.
            var rrc = AuthorityHttpService.SendForgetCode(phone);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success();
        }


        /**
         *
         * 发送更改密码验证码
         */
        public BizVo SendEditPasswordCode(string phone)
        {
            var sendValidCodeReqObj = new SendValidCodeReqRO();
            sendValidCodeReqObj.Phone = phone;
            // Type 2 is sent only from this method.
            sendValidCodeReqObj.CodeType = 2;
            var rrc = AuthorityHttpService.SendValidCode(sendValidCodeReqObj);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success();
        }

        /**
         *
         * 发送验证码(找回登录帐号/修改账号(在登录状态)/工作者忘记登录帐号)
         */
        public BizVo SendFindUsernameCode(string phone)
        {
            var sendValidCodeReqObj = new SendValidCodeReqRO();
            sendValidCodeReqObj.Phone = phone;
            // SendFindNewUsernameCode and SendEditPhoneCode also send type 3, so for the same
            // phone these three methods produce identical requests.
            sendValidCodeReqObj.CodeType = 3;
            var rrc = AuthorityHttpService.SendValidCode(sendValidCodeReqObj);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success();
        }

        /**
        *
        * 发送验证码(修改登录帐号)
        */
        public BizVo SendFindNewUsernameCode(string phone)
        {
            var sendValidCodeReqObj = new SendValidCodeReqRO();
            sendValidCodeReqObj.Phone = phone;
            // The same CodeType 3 request as SendFindUsernameCode.
            sendValidCodeReqObj.CodeType = 3;
            var rrc = AuthorityHttpService.SendValidCode(sendValidCodeReqObj);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success();
        }

        /**
        *
        * 发送更改手机号码验证码(在登录状态)
        */
        public BizVo SendEditPhoneCode(string phone)
        {
            var sendValidCodeReqObj = new SendValidCodeReqRO();
            sendValidCodeReqObj.Phone = phone;
            // The same CodeType 3 request as SendFindUsernameCode.
            sendValidCodeReqObj.CodeType = 3;
            var rrc = AuthorityHttpService.SendValidCode(sendValidCodeReqObj);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Code, rrp.Mistake);
            }

            return BizVo.Success();
        }

        //发送验证码登录的验证码
        public BizVo SendLoginValidCode(string phone)
        {
            var sendValidCodeReqObj = new SendValidCodeReqRO();
            sendValidCodeReqObj.Phone = phone;
            // Type 5 is used only here.
            sendValidCodeReqObj.CodeType = 5;
            var rrc = AuthorityHttpService.SendValidCode(sendValidCodeReqObj);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                // From here on, a failing business code is reported with only the Mistake text and
                // rrp.Code is dropped, so callers of these methods cannot branch on the code.
                return BizVo.Failure(rrp.Mistake);
            }

            return BizVo.Success();
        }

        //发送设备验证的验证码
        public BizVo SendDeviceVerifyValidCode(string phone)
        {
            var sendValidCodeReqObj = new SendValidCodeReqRO();
            sendValidCodeReqObj.Phone = phone;
            // Type 4 is used only here.
            sendValidCodeReqObj.CodeType = 4;
            var rrc = AuthorityHttpService.SendValidCode(sendValidCodeReqObj);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Mistake);
            }

            return BizVo.Success();
        }

        /*
         * 找回密码
         */
        public BizVo FindNewPassword(string ticket, string password, string confirmPassword)
        {
            var findNewPasswordReqRo = new FindNewPasswordReqRO();
            findNewPasswordReqRo.Ticket = ticket;
            findNewPasswordReqRo.Password = password;
            // As in RegisterPassword, both password fields go to the server unchecked, together
            // with the device id.
            findNewPasswordReqRo.ConfirmPassword = confirmPassword;
            findNewPasswordReqRo.DeviceId = GBiz.DeviceService.GetDeviceId();
            var rrc = AuthorityHttpService.FindNewPassword(findNewPasswordReqRo);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Mistake);
            }

            return BizVo.Success();
        }

        /**
         * 找回密码(验证手机验证码)
         */

        public BizVo<String> FindPassword(string phone, string validCode)
        {
            var findPasswordReqRo = new FindPasswordReqRO();
            findPasswordReqRo.Phone = phone;
            findPasswordReqRo.ValidCode = validCode;
            // Sends phone and code without a device id; on success it returns the server's Data
            // string, and on failure only the Mistake text.
            var rrc = AuthorityHttpService.FindPassword(findPasswordReqRo);
            if (rrc == null)
            {
                return BizVo.Failure<String>("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<String>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<String>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<String>(rrp.Mistake);
            }

            return BizVo.Success(rrp.Data);
        }

        /**
         * 找回账号
         */
        public BizVo<String> FindUsername(string username, string validCode)
        {
            var findUsernameReqRo = new FindUsernameReqRO();
            // The username argument is sent to the server as Phone.
            findUsernameReqRo.Phone = username;
            findUsernameReqRo.ValidCode = validCode;
            var rrc = AuthorityHttpService.FindUsername(findUsernameReqRo);
            if (rrc == null)
            {
                return BizVo.Failure<String>("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure<String>("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure<String>("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure<String>(rrp.Mistake);
            }

            return BizVo.Success(rrp.Data);
        }

        public BizVo FindNewUsername(string ticket, string username, string validCode)
        {
            var findUsernameReqRo = new FindNewUsernameReqRO();
            findUsernameReqRo.Ticket = ticket;
            // The username argument goes out as Phone here too, alongside the ticket, code and
            // device id.
            findUsernameReqRo.Phone = username;
            findUsernameReqRo.ValidCode = validCode;
            findUsernameReqRo.DeviceId = GBiz.DeviceService.GetDeviceId();
            var rrc = AuthorityHttpService.FindNewUsername(findUsernameReqRo);
            if (rrc == null)
            {
                return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");
            }

            if (rrc.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }

            var rrp = rrc.Body;
            if (rrp == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (rrp.Code != 1000)
            {
                return BizVo.Failure(rrp.Mistake);
            }

            // No local record changes on success; the remembered account and the stored user row
            // stay as they were.
            return BizVo.Success();
        }

        /**
         * 记住账号
         */
        public RememberNameLite RememberAccount(string accountName)
        {
            // Each call opens its own database handle, which is disposed when the using block
            // ends.
            using (LiteDatabase db = DbCenterUtils.Open())
            {
                var tb = db.GetCollection<RememberNameLite>("RememberNames");
                // Declares a unique index on AccountName; EnsureIndex creates it only when it does
                // not exist yet.
                tb.EnsureIndex(x => x.AccountName, true);
                // Every earlier entry is deleted first, so the collection holds at most one
                // remembered name, and the unique index never rejects saving the same name again.
                tb.DeleteAll();
                var lite = new RememberNameLite();
                // Uses Guid.NewGuid, whereas the user record gets its id from IdUtils.SimpleGuid.
                lite.Id = Guid.NewGuid();
                lite.AccountName = accountName;
                tb.Insert(lite);
                return lite;
            }
        }

        /**
         * 移除记住的账号
         */
        public RememberNameLite RemoveRememberAccount(string accountName)
        {
            using (LiteDatabase db = DbCenterUtils.Open())
            {
                var tb = db.GetCollection<RememberNameLite>("RememberNames");
                tb.EnsureIndex(x => x.AccountName, true);
                // Returns the removed record, or null when the name is not stored. Because of the
                // unique index, DeleteMany matches at most one document.
                var lite = tb.FindOne(x => x.AccountName == accountName);
                if (lite != null)
                {
                    tb.DeleteMany(x => x.AccountName == lite.AccountName);
                }

                return lite;
            }
        }

        /**
         * 获取记住的账号
         */
        public List<RememberNameLite> GetRememberAccounts()
        {
            using (LiteDatabase db = DbCenterUtils.Open())
            {
                var tb = db.GetCollection<RememberNameLite>("RememberNames");
                tb.EnsureIndex(x => x.AccountName, true);
                // ToList reads the results before the using block disposes the database, since
                // FindAll is evaluated lazily; the list has at most one entry because
                // RememberAccount clears the collection before each insert.
                return tb.FindAll().ToList();
            }
        }
    }
}
