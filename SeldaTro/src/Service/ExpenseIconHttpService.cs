/*
 * Declares one call on the Main/ExpenseIcon route that fetches all icon entries for an integer
 * expense type, with no paging parameters.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// The int parameter is sent without a declared content type.
    /// </summary>
    [HttpMapping("Main/ExpenseIcon")]
    [InjectRemote]
    public interface ExpenseIconHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="expenseType"></param>
        /// <returns></returns>
        [PostMapping("listAll")]
        RemoteResponse<HttpRemote<List<ExpenseIconRespRO>>> ListAll(int expenseType);
    }
}
