using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 期初封账记录Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/SealingAccount")]
    public interface SealingAccountHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<SealingAccountRespRO>>> List(int pageIndex, int pageSize);

        /// <summary>
        /// 封账
        /// </summary>
        [PostMapping("sealing", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Sealing(SealingAccountAddReqRO sealingAccountAddReqRo);

        /// <summary>
        /// 解封
        /// </summary>
        [PostMapping("cancel")]
        RemoteResponse<HttpRemote> Cancel(String sealingAccountId);
    }
}
