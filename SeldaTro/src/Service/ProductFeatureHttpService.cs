using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;

namespace SeldaTro.Service
{
    /// <summary>
    /// 普卡产品功能限制Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/ProductFeature")]
    public interface ProductFeatureHttpService
    {
        /// <summary>
        /// 产品的功能限制列表列表
        /// </summary>
        [PostMapping("listByProduct", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ProductFeatureRespRO>>> ListByProduct(ProductFeatureReqRO reqRo);
    }
}
