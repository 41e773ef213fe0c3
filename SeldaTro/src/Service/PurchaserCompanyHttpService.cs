using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote.Annotation;
using SeldaTro.Model.Remote.RBO;
using Valnetia.SDK.Remote;
using SeldaTro.Model.Remote;

namespace SeldaTro.Service
{
    /// <summary>
    /// 客户-企业信息Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/PurchaserCompany")]
    public interface PurchaserCompanyHttpService
    {
        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("info")]
        RemoteResponse<HttpRemote<PurchaserCompanyRespRO>> Info();

        /// <summary>
        /// 保存
        /// </summary>
        [PostMapping("save", ContentType = "application/json")]
        RemoteResponse<HttpRemote<PurchaserCompanyRespRO>> Save(PurchaserCompanyReqRO companyReqRo);
    }
}
