/*
 * Wraps each expense or income type operation around one call to the injected
 * ExpenseConfigHttpService and turns its reply into a BizVo result. Every method checks the reply
 * in the same order. A null reply gives failure code 1500. An HTTP status other than 200 gives a
 * generic failure. A null body gives an invalid-data failure, and a body Code other than 1000
 * passes the server's Code and Mistake through. Read methods then copy response objects into view
 * objects, and write methods validate their input locally before any remote call. The only shared
 * state is the injected service property, which must be set before any method runs.
 */
using System;
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using LiteDB;

namespace SeldaTro.Service
{
    /// <summary>
    /// Registered with the injection container; the class keeps no fields of its own, only the
    /// injected HTTP service property.
    /// </summary>
    [InjectService]
    public class ExpenseConfigService
    {
        /// <summary>
        /// 支出或收入类型远程访问服务
        /// </summary>
        [InjectProperty]
        public ExpenseConfigHttpService ExpenseConfigHttpService { get; set; }


        #region 获取支出或收入类型列表
        /// <summary>
        /// 获取支出或收入类型列表
        /// </summary>
        /// <returns></returns>
        public BizVo<List<ExpenseConfigVo>> GetAllByPage(int expenseType, int pageIndex = 1, int pageSize = 30)
        {
            // The first argument is always an empty string, and the paging values are forwarded
            // unchanged, so a call with no paging arguments asks for page 1 with 30 items.
            var remote = this.ExpenseConfigHttpService.List("", expenseType, pageIndex, pageSize);
            // A null reply means no response arrived at all; only this case sets code 1500, while
            // the server-side failures below use Failure without an explicit code.
            if (remote == null)
                return BizVo.Failure<List<ExpenseConfigVo>>(1500, "您的网络状态异常，请检查后重试！");

            // Any status other than exactly 200 is treated as failure, including other 2xx codes
            // such as 204.
            if (remote.StatusCode != 200)
                return BizVo.Failure<List<ExpenseConfigVo>>("服务器发生错了");

            var httpRemote = remote.Body;

            if (httpRemote == null)
                return BizVo.Failure<List<ExpenseConfigVo>>("服务器发生错了,原因：无效数据");

            // Code 1000 is the only business success; any other code is handed back together with
            // the server's Mistake text, so the caller sees the server's own reason.
            if (httpRemote.Code != 1000)
                return BizVo.Failure<List<ExpenseConfigVo>>(httpRemote.Code, httpRemote.Mistake);

            // When Data is null or empty the method still succeeds with an empty list, so a
            // successful result never carries a null list.
            var expenseConfigVos = new List<ExpenseConfigVo>();
            var list = httpRemote.Data;
            if (list != null && list.Count > 0)
            {
                foreach (var expenseConfigRespRo in list)
                {
                    var expenseConfigVo = new ExpenseConfigVo();
                    expenseConfigVo.Serial = expenseConfigRespRo.Serial;
                    expenseConfigVo.Id = expenseConfigRespRo.Id;
                    expenseConfigVo.Name = expenseConfigRespRo.Name;
                    expenseConfigVo.Icon = expenseConfigRespRo.Icon;
                    expenseConfigVo.Type = expenseConfigRespRo.Type;
                    // A missing Sort value becomes 0.
                    expenseConfigVo.Sort = expenseConfigRespRo.Sort ?? 0;
                    expenseConfigVo.AddTime = expenseConfigRespRo.AddTime;
                    expenseConfigVo.LastUpdateTime = expenseConfigRespRo.LastUpdateTime;
                    expenseConfigVos.Add(expenseConfigVo);
                }
            }

            return BizVo.Success(expenseConfigVos);
        }
        #endregion

        #region 获取支出或收入类型列表（无分页）
        /// <summary>
        /// 获取支出或收入类型列表（无分页）
        /// </summary>
        /// <returns></returns>
        public BizVo<List<ExpenseConfigVo>> GetListSimple(int expenseType)
        {
            // Same reply checks as the paged list, but only Id, Name, Icon, Type and Sort are
            // copied, so Serial, AddTime and LastUpdateTime keep their defaults in these results.
            var remote = this.ExpenseConfigHttpService.SimpleList("", expenseType);
            if (remote == null)
                return BizVo.Failure<List<ExpenseConfigVo>>(1500, "您的网络状态异常，请检查后重试！");

            if (remote.StatusCode != 200)
                return BizVo.Failure<List<ExpenseConfigVo>>("服务器发生错了");

            var httpRemote = remote.Body;

            if (httpRemote == null)
                return BizVo.Failure<List<ExpenseConfigVo>>("服务器发生错了,原因：无效数据");

            if (httpRemote.Code != 1000)
                return BizVo.Failure<List<ExpenseConfigVo>>(httpRemote.Code, httpRemote.Mistake);

            var expenseConfigVos = new List<ExpenseConfigVo>();
            var list = httpRemote.Data;
            if (list != null && list.Count > 0)
            {
                foreach (var expenseConfigRespRo in list)
                {
                    var expenseConfigVo = new ExpenseConfigVo();
                    expenseConfigVo.Id = expenseConfigRespRo.Id;
                    expenseConfigVo.Name = expenseConfigRespRo.Name;
                    expenseConfigVo.Icon = expenseConfigRespRo.Icon;
                    expenseConfigVo.Type = expenseConfigRespRo.Type;
                    expenseConfigVo.Sort = expenseConfigRespRo.Sort ?? 0;
                    expenseConfigVos.Add(expenseConfigVo);
                }
            }

            return BizVo.Success(expenseConfigVos);
        }
        #endregion

        #region 获取支出或收入类型
        /// <summary>
        /// 获取支出或收入类型
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public BizVo<ExpenseConfigVo> GetExpenseConfig(string id)
        {
            // The id goes to the remote call as given, with no blank check here.
            var remote = this.ExpenseConfigHttpService.View(id);
            if (remote == null)
                return BizVo.Failure<ExpenseConfigVo>(1500, "您的网络状态异常，请检查后重试！");

            if (remote.StatusCode != 200)
                return BizVo.Failure<ExpenseConfigVo>("服务器发生错了");

            var remoteBody = remote.Body; ;
            if (remoteBody == null)
                return BizVo.Failure<ExpenseConfigVo>("服务器发生错了,原因：无效数据");

            if (remoteBody.Code != 1000)
                return BizVo.Failure<ExpenseConfigVo>(remoteBody.Code, remoteBody.Mistake);

            // Unlike the list methods, a null Data fails here, because a single item is required
            // to build the result.
            if (remoteBody.Data == null)
                return BizVo.Failure<ExpenseConfigVo>("服务器发生错了,原因：无效数据");

            var expenseConfigRespRo = remoteBody.Data;
            var expenseConfigVo = new ExpenseConfigVo();
            expenseConfigVo.Id = expenseConfigRespRo.Id;
            expenseConfigVo.Name = expenseConfigRespRo.Name;
            expenseConfigVo.Icon = expenseConfigRespRo.Icon;
            expenseConfigVo.Sort = expenseConfigRespRo.Sort ?? 0;
            expenseConfigVo.Type = expenseConfigRespRo.Type;
            // IsSelected and the icon list are filled only by this method, not by the list
            // methods.
            expenseConfigVo.IsSelected = expenseConfigRespRo.IsSelected;
            expenseConfigVo.LastUpdateTime = expenseConfigRespRo.LastUpdateTime;
            expenseConfigVo.AddTime = expenseConfigRespRo.AddTime;
            var expenseIconListRo = expenseConfigRespRo.ExpenseIconList;
            var expenseIconList = new List<ExpenseIconVo>();
            // Builds the icon choices and marks the one matching the config's current Icon string;
            // for example, with the config Icon "a.png" and icons "a.png" and "b.png", the first
            // gets IsChecked true and the second false, and every icon with an equal string would
            // be checked.
            foreach (var expenseIconRespRo in expenseIconListRo)
            {
                var expenseIconVo = new ExpenseIconVo();
                expenseIconVo.Id = expenseIconRespRo.Id;
                expenseIconVo.Name = expenseIconRespRo.Name;
                expenseIconVo.Icon = expenseIconRespRo.Icon;
                expenseIconVo.Sort = expenseIconRespRo.Sort;
                if (expenseIconRespRo.Icon == expenseConfigVo.Icon)
                {
                    expenseIconVo.IsChecked = true;
                }
                else
                {
                    expenseIconVo.IsChecked = false;
                }
                expenseIconList.Add(expenseIconVo);
            }
            expenseConfigVo.ExpenseIconList = expenseIconList;
            return BizVo.Success(expenseConfigVo);
        }
        #endregion

        #region 新增支出或收入类型
        /// <summary>
        /// 新增支出或收入类型
        /// </summary>
        /// <returns></returns>
        public BizVo AddExpenseConfig(string expenseName, int expenseType, string iconId)
        {
            // Checks run in the order name, type, icon; the first failing one is returned and no
            // remote call is made.
            if (string.IsNullOrWhiteSpace(expenseName))
                return BizVo.Failure("类型名称不能为空");

            // Only 1 and 2 are accepted, so a value such as 0 or 3 is rejected before the request
            // is built.
            if (expenseType != 2 && expenseType != 1)
                return BizVo.Failure("类型模式不正确");

            if (string.IsNullOrWhiteSpace(iconId))
                return BizVo.Failure("类型图标不能为空");

            ExpenseConfigAddReqRO expenseConfigAddReqRo = new ExpenseConfigAddReqRO();
            expenseConfigAddReqRo.Name = expenseName;
            expenseConfigAddReqRo.Type = expenseType;
            expenseConfigAddReqRo.IconId = iconId;

            // The request carries the chosen icon's Id rather than the icon string itself.
            var remote = this.ExpenseConfigHttpService.Add(expenseConfigAddReqRo);
            if (remote == null)
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");

            if (remote.StatusCode != 200)
                return BizVo.Failure("服务器发生错了");
            var httpRemote = remote.Body;

            if (httpRemote == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");

            if (httpRemote.Code != 1000)
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);

            // A plain success carries no data, so the new item's Id is not returned by this
            // method.
            return BizVo.Success();
        }
        #endregion

        #region 修改支出或收入类型
        /// <summary>
        /// 修改支出或收入类型
        /// </summary>
        /// <param name="expenseName">类型名称</param>
        /// <param name="iconId">类型图标Id</param>
        /// <returns></returns>
        public BizVo EditExpenseConfig(string id, string expenseName, string iconId)
        {
            // Only the name and icon are validated, and the id is sent unchecked; the edit request
            // has no Type, so an existing item's type cannot be changed through this method.
            if (string.IsNullOrWhiteSpace(expenseName))
                return BizVo.Failure("农户名称不能为空");

            if (string.IsNullOrWhiteSpace(iconId))
                return BizVo.Failure("类型图标不能为空");

            ExpenseConfigEditReqRO expenseConfigEditReqRo = new ExpenseConfigEditReqRO();
            expenseConfigEditReqRo.Name = expenseName;
            expenseConfigEditReqRo.Id = id;
            expenseConfigEditReqRo.IconId = iconId;
            var remote = this.ExpenseConfigHttpService.Edit(expenseConfigEditReqRo);
            if (remote == null)
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");

            if (remote.StatusCode != 200)
                return BizVo.Failure("服务器发生错了");

            var httpRemote = remote.Body;
            if (httpRemote == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");

            if (httpRemote.Code != 1000)
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);

            return BizVo.Success();
        }
        #endregion

        #region 删除支出或收入类型
        /// <summary>
        /// 删除支出或收入类型
        /// </summary>
        /// <param name="id">类型Id</param>
        /// <returns></returns>
        public BizVo RemoveExpenseConfig(string id)
        {
            // The id is sent without local validation; the reply goes through the same four checks
            // as the other calls, and success carries no data.
            var remote = this.ExpenseConfigHttpService.Del(id);
            if (remote == null)
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");

            if (remote.StatusCode != 200)
                return BizVo.Failure("服务器发生错了");

            var httpRemote = remote.Body; ;
            if (httpRemote == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");

            if (httpRemote.Code != 1000)
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);

            return BizVo.Success();
        }
        #endregion
    }
}
