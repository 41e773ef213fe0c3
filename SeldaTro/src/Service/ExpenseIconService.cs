/*
 * Fetches expense or income type icons through an injected HTTP service and turns them into view
 * objects wrapped in a business result. GetAll checks the reply in layers: missing response, HTTP
 * status, body, then business code. It returns a failure at the first problem and a success list
 * otherwise.
 */
using System;
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// The container fills ExpenseIconHttpService through InjectProperty, and GetAll calls it
    /// directly, so it must be set first.
    /// </summary>
    [InjectService]
    public class ExpenseIconService
    {
        /// <summary>
        /// 支出或收入类型图标远程访问服务
        /// </summary>
        [InjectProperty]
        public ExpenseIconHttpService ExpenseIconHttpService { get; set; }

        #region 获取全部支出或收入类型图标
        /// <summary>
        /// 获取全部支出或收入类型图标
        /// </summary>
        /// <returns></returns>
        public BizVo<List<ExpenseIconVo>> GetAll(int expenseType)
        {
            var remote = this.ExpenseIconHttpService.ListAll(expenseType);
            // A null response is reported as a network problem with code 1500, separate from the
            // server errors below.
            if (remote == null)
                return BizVo.Failure<List<ExpenseIconVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (remote.StatusCode != 200)
                return BizVo.Failure<List<ExpenseIconVo>>("服务器发生错了");

            var httpRemote = remote.Body;
            if (httpRemote == null)
                return BizVo.Failure<List<ExpenseIconVo>>("服务器发生错了,原因：无效数据");

            // Only business code 1000 counts as success; any other code and its Mistake text are
            // passed to the caller.
            if (httpRemote.Code != 1000)
                return BizVo.Failure<List<ExpenseIconVo>>(httpRemote.Code, httpRemote.Mistake);

            var expenseIconVos = new List<ExpenseIconVo>();
            var list = httpRemote.Data;
            // Null or empty Data still gives a success with an empty list.
            if (list != null && list.Count > 0)
            {
                foreach (var expenseIconRespRo in list)
                {
                    // Fields are copied one by one, so a field added to ExpenseIconVo needs its
                    // own line here.
                    var expenseIconVo = new ExpenseIconVo();
                    expenseIconVo.Id = expenseIconRespRo.Id;
                    expenseIconVo.Name = expenseIconRespRo.Name;
                    expenseIconVo.Icon = expenseIconRespRo.Icon;
                    expenseIconVo.IconType = expenseIconRespRo.IconType;
                    expenseIconVo.Type = expenseIconRespRo.Type;
                    expenseIconVo.Sort = expenseIconRespRo.Sort;
                    expenseIconVo.AddTime = expenseIconRespRo.AddTime;
                    expenseIconVo.LastUpdateTime = expenseIconRespRo.LastUpdateTime;
                    expenseIconVos.Add(expenseIconVo);
                }
            }
            return BizVo.Success(expenseIconVos);
        }
        #endregion
    }
}
