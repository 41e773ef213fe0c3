using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    [HttpMapping("Main/ExpenseConfig")]
    [InjectRemote]
    public interface ExpenseConfigHttpService
    {

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="expenseConfigType"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<ExpenseConfigRespRO>>> List(string keyword,int expenseConfigType, int pageIndex, int pageSize);

        /// <summary>
        /// 列表 精简版
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="expenseConfigType"></param>
        /// <returns></returns>
        [PostMapping("simpleList")]
        RemoteResponse<HttpRemote<List<ExpenseConfigRespRO>>> SimpleList(string keyword, int expenseConfigType);

        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="expenseConfigId"></param>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<ExpenseConfigRespRO>> View(string expenseConfigId);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="expenseConfigAddReqRo"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(ExpenseConfigAddReqRO expenseConfigAddReqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="expenseConfigEditExpenseConfigRemote"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(ExpenseConfigEditReqRO expenseConfigEditExpenseConfigRemote);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="expenseConfigId"></param>
        /// <returns></returns>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string expenseConfigId);
    }
}
