using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
namespace SeldaTro.Service
{
    /// <summary>
    /// 账户http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/Account")]
    public interface AccountHttpService
    {
        /// <summary>
        /// 账户列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<AccountRespRO>>> List(string keyword, int pageIndex, int pageSize);
        /// <summary>
        /// 账户简单列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("listSimple")]
        RemoteResponse<HttpRemote<List<AccountRespRO>>> ListSimple(int enabled);
        /// <summary>
        /// 账户详情
        /// </summary>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<AccountRespRO>> View(string accountId);
        /// <summary>
        /// 添加账户
        /// </summary>
        /// <param name="accountAddReqRo"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Add(AccountAddReqRO accountAddReqRo);
        /// <summary>
        /// 编辑账户
        /// </summary>
        /// <param name="accountEditAccountRemote"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> Edit(AccountEditReqRO accountEditAccountRemote);
        /// <summary>
        /// 删除账户
        /// </summary>
        /// <returns></returns>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string accountId);
        /// <summary>
        /// 账户内部转账
        /// </summary>
        /// <param name="transferAccountRespRo"></param>
        /// <returns></returns>
        [PostMapping("transferAccount",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> TransferAccount(Model.Remote.TransferAccountRespRO transferAccountRespRo);
        /// <summary>
        /// 调整账号原始金额
        /// </summary>
        /// <param name="adjustOriginPriceRespRo"></param>
        /// <returns></returns>
        [PostMapping("adjustOriginPrice",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote> AdjustOriginPrice(Model.Remote.AdjustOriginPriceRespRO adjustOriginPriceRespRo);
    }
}
