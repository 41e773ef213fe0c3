using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    [HttpMapping("Main/Expense")]
    [InjectRemote]
    public interface ExpenseHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("list", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<ExpenseRespRO>>> List(ScanExpenseReqRO reqRo);

        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<ExpenseRespRO>> View(string id);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="expenseAddReqRo"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(ExpenseAddReqRO expenseAddReqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="expenseEditExpenseRemote"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(ExpenseEditReqRO expenseEditExpenseRemote);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string id);
        
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="reqRo"></param>
        /// <returns></returns>
        [PostMapping("delBatch", ContentType = "application/json")]
        RemoteResponse<HttpRemote> DelBatch(ExpenseDelBatchReqRO reqRo);
    }
}
