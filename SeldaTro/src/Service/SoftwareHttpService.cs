using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote.Settings;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 软件管理Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/Software")]
    public interface SoftwareHttpService
    {
        #region 商家数据清账

        /// <summary>
        /// 数据清账确认前置
        /// </summary>
        [PostMapping("clearConfirm", ContentType = "application/json")]
        RemoteResponse<HttpRemote<DataClearConfirmRespRO>> ClearConfirm(DataClearConfirmReqRO reqRo);

        /// <summary>
        /// 商家数据清账
        /// </summary>
        [PostMapping("clear", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Clear(DataClearReqRO reqRo);

        /// <summary> 
        /// 发送指定手机验证码token
        /// </summary>
        [PostMapping("sendDataClearValidCode")]
        RemoteResponse<HttpRemote> SendDataClearValidCode();

        #endregion

        /// <summary>
        /// 查询最新平台软件版本
        /// </summary>
        [PostMapping("release")]
        RemoteResponse<HttpRemote<SysSoftwareVersionRespRO>> Release();
    }
}
