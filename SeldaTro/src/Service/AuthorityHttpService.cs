using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.Auth;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
namespace SeldaTro.Service
{
    /// <summary>
    /// 授权http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Client/authority")]
    public interface AuthorityHttpService
    {
        /// <summary>
        /// 验证登陆
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("checkLogin",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<LoginRespRO>> CheckLogin(LoginCheckReqRO reqRo);
        /// <summary>
        /// 密码登陆
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("loginPassword",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<LoginRespRO>> LoginPassword(LoginPasswordReqRO reqRo);
        /// <summary>
        /// 电话号码登陆
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("loginPhone",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<LoginRespRO>> LoginPhone(LoginPhoneReqRO reqRo);
        /// <summary>
        /// 扫描二维码
        /// </summary>
        /// <returns></returns>
        [PostMapping("scanCode",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<string>> ScanCode(ScanCodeReqRO reqRo);
        /// <summary>
        /// 扫描二维码登录
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("loginScanCode",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<LoginRespRO>> LoginScanCode(ScanCodeLoginReqRO reqRo);
        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        [PostMapping("logout")]
        RemoteResponse<HttpRemote> Logout();
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("registerPassword",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> RegisterPassword(RegisterPasswordReqRO reqRo);
        /// <summary>
        /// 重新登录
        /// </summary>
        /// <param name="refreshReqRo"></param>
        /// <returns></returns>
        [PostMapping("reLogin",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<LoginRespRO>> ReLogin(LoginRefreshReqRO refreshReqRo);
        /// <summary>
        /// 电话登陆设备校验码
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("loginDeviceVerifyCode",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<LoginRespRO>> LoginDeviceVerifyCode(LoginDeviceVerifyCodeReqRO reqRo);
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("register",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<string>> Register(RegisterClientReqRO reqRo);
        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("sendValidCode",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> SendValidCode(SendValidCodeReqRO reqRo);
        /// <summary>
        /// 发送忘记密码验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        [PostMapping("sendForgetCode")]
        RemoteResponse<HttpRemote> SendForgetCode(string phone);
        /// <summary>
        /// 找回密码
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("findPassword",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<string>> FindPassword(FindPasswordReqRO reqRo);
        /// <summary>
        /// 找回新密码
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("findNewPassword",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> FindNewPassword(FindNewPasswordReqRO reqRo);
        
        /// <summary>
        /// 找回用户名
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("findUsername",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<string>> FindUsername(FindUsernameReqRO reqRo);
        /// <summary>
        /// 找回新用户名
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("findNewUsername",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> FindNewUsername(FindNewUsernameReqRO reqRo);
        
    }
}
