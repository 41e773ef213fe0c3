using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO.MyApp;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
namespace SeldaTro.Service
{
    /// <summary>
    /// 企业卡http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/EnterpriseCard")]
    public interface EnterpriseCardHttpService
    {
        /// <summary>
        /// 企业卡详情
        /// </summary>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<EnterpriseCardRespRO>> View();
        /// <summary>
        /// 编辑企业卡
        /// </summary>
        /// <param name="enterpriseCardSaveReqRo"></param>
        /// <returns></returns>
        [PostMapping("save",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Save(EnterpriseCardSaveReqRO enterpriseCardSaveReqRo);
    }
}
