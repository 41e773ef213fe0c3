/*
 * Wraps the remote expense calls (paged list, detail, add, edit, delete and batch delete) into
 * BizVo results for callers. Each method builds a request object, calls the injected
 * ExpenseHttpService, and checks the reply in a fixed order: null response, HTTP status other than
 * 200, null body, then a body Code other than 1000. Only a reply that passes all four checks is
 * mapped or reported as success. ExpenseHttpService must be injected before any method runs, since
 * it is dereferenced without a check. After a successful add, AddExpense also stores the account
 * it used in GBiz.DataConfigService.
 */
using System;
using System.Collections.Generic;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 记账服务类
    /// </summary>
    [InjectService]
    public class ExpenseService
    {
        #region 属性

        /// <summary>
        /// Http服务类
        /// </summary>
        [InjectProperty]
        public ExpenseHttpService ExpenseHttpService { get; set; }

        #endregion

        #region 公开方法

        /// <summary>
        /// 分页搜索
        /// </summary>
        /// <param name="keyword">关键词</param>
        /// <param name="type">类型</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="accountIdList">账户Id列表</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns></returns>
        public BizVo<List<ExpenseVo>> GetAllByPage(string keyword, int type, string startTime, string endTime, List<string> accountIdList, int pageIndex = 1, int pageSize = 30)
        {
            // Filter and paging values are copied as given, with no range check here; a caller
            // that omits the paging arguments gets page 1 with 30 rows.
            ScanExpenseReqRO scanExpenseReqRO = new ScanExpenseReqRO();
            scanExpenseReqRO.Keyword = keyword;
            scanExpenseReqRO.Type = type;
            scanExpenseReqRO.StartTime = startTime;
            scanExpenseReqRO.EndTime = endTime;
            scanExpenseReqRO.AccountIdList = accountIdList;
            scanExpenseReqRO.PageIndex = pageIndex;
            scanExpenseReqRO.PageSize = pageSize;
            var remoteResponse = ExpenseHttpService.List(scanExpenseReqRO);
            // A null result is the only case reported with code 1500, and it is checked first so
            // later lines can read StatusCode and Body safely.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<ExpenseVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Any status other than 200 fails here before the body is read, including other 2xx
            // codes such as 204; this failure carries a message but no code.
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<ExpenseVo>>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<ExpenseVo>>("服务器发生错了,原因：无效数据");
            }
            // The body's Code is separate from the HTTP status. On failure the server's Code and
            // Mistake are passed through unchanged, so callers see the server's own error code.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<ExpenseVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            // A null or empty Data still gives a successful empty list, so the caller cannot tell
            // "no matches" apart from a body without Data.
            List<ExpenseVo> list = new List<ExpenseVo>();
            var listRO = httpRemote.Data;
            if (listRO != null && listRO.Count > 0)
            {
                foreach (ExpenseRespRO expenseRespRO in listRO)
                {
                    ExpenseVo expenseVo = new ExpenseVo();
                    // RowNum is nullable on the response; a missing value becomes 0 here.
                    expenseVo.RowNum = expenseRespRO.RowNum.GetValueOrDefault();
                    expenseVo.Id = expenseRespRO.Id;
                    expenseVo.Name = expenseRespRO.Name;
                    expenseVo.Icon = expenseRespRO.Icon;
                    expenseVo.Code = expenseRespRO.Code;
                    expenseVo.Type = expenseRespRO.Type;
                    expenseVo.Description = expenseRespRO.Description;
                    expenseVo.Money = expenseRespRO.Money;
                    expenseVo.AccountId = expenseRespRO.AccountId;
                    expenseVo.AccountName = expenseRespRO.AccountName;
                    expenseVo.LastUpdateTime = expenseRespRO.LastUpdateTime;
                    expenseVo.AccumulateMoney = expenseRespRO.AccumulateMoney;
                    // Unlike GetDetail, the list mapping leaves UserId and UserName unset, and
                    // only the list mapping sets RowNum.
                    expenseVo.AddTime = expenseRespRO.AddTime;
                    list.Add(expenseVo);
                }
            }
            return BizVo.Success<List<ExpenseVo>>(list);
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        /// <param name="id">记录Id</param>
        /// <returns></returns>
        public BizVo<ExpenseVo> GetDetail(string id)
        {
            // The id is passed through unchecked; a null or unknown id is left for the server to
            // reject through its Code.
            var remoteResponse = ExpenseHttpService.View(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure<ExpenseVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<ExpenseVo>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<ExpenseVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<ExpenseVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // Unlike the list call, a missing Data is a failure here, because there is no record
            // to return.
            if (httpRemote.Data == null)
            {
                return BizVo.Failure<ExpenseVo>("服务器发生错了,原因：无效数据");
            }
            var expenseRespRO = httpRemote.Data;
            ExpenseVo expenseVo = new ExpenseVo();
            // Copies the same fields as the list mapping except RowNum, and adds UserId and
            // UserName.
            expenseVo.Id = expenseRespRO.Id;
            expenseVo.Name = expenseRespRO.Name;
            expenseVo.Icon = expenseRespRO.Icon;
            expenseVo.Code = expenseRespRO.Code;
            expenseVo.Type = expenseRespRO.Type;
            expenseVo.Description = expenseRespRO.Description;
            expenseVo.Money = expenseRespRO.Money;
            expenseVo.AccumulateMoney = expenseRespRO.AccumulateMoney;
            expenseVo.AccountId = expenseRespRO.AccountId;
            expenseVo.AccountName = expenseRespRO.AccountName;
            expenseVo.LastUpdateTime = expenseRespRO.LastUpdateTime;
            expenseVo.AddTime = expenseRespRO.AddTime;
            expenseVo.UserId = expenseRespRO.UserId;
            expenseVo.UserName = expenseRespRO.UserName;
            return BizVo.Success<ExpenseVo>(expenseVo);
        }

        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="expenseVo">记录信息</param>
        /// <returns></returns>
        public BizVo AddExpense(ExpenseVo expenseVo)
        {
            // expenseVo is dereferenced without a null check. Only these seven fields are sent, so
            // Id, Name, Icon and AccumulateMoney set by the caller are ignored on add.
            ExpenseAddReqRO expenseAddReqRO = new ExpenseAddReqRO();
            expenseAddReqRO.Code = expenseVo.Code;
            expenseAddReqRO.Type = expenseVo.Type;
            expenseAddReqRO.Description = expenseVo.Description;
            expenseAddReqRO.Money = expenseVo.Money;
            expenseAddReqRO.AddTime = expenseVo.AddTime;
            expenseAddReqRO.AccountId = expenseVo.AccountId;
            expenseAddReqRO.AccountName = expenseVo.AccountName;
            // Add, Edit, Remove and RemoveBatch use the non-generic BizVo, so their success
            // carries no data, such as a new id.
            var remoteResponse = ExpenseHttpService.Add(expenseAddReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            // Runs only after the server accepted the record, so a failed add leaves the stored
            // account unchanged. Type 1 takes the first branch and any other value takes the
            // second: Type 2, or an unexpected 0, both call SetExpenseIncomeAccountId.
            if (expenseVo.Type == 1)
            {
                //设置支出账户Id
                GBiz.DataConfigService.SetExpenseExpendAccountId(expenseVo.AccountId);
            }
            else
            {
                //设置收入账户Id
                GBiz.DataConfigService.SetExpenseIncomeAccountId(expenseVo.AccountId);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 编辑记录
        /// </summary>
        /// <param name="expenseVo">记录信息</param>
        /// <returns></returns>
        public BizVo EditExpense(ExpenseVo expenseVo)
        {
            // The same seven fields as AddExpense plus Id. Unlike AddExpense, a successful edit
            // does not update the stored account ids.
            ExpenseEditReqRO expenseEditReqRO = new ExpenseEditReqRO();
            expenseEditReqRO.Id = expenseVo.Id;
            expenseEditReqRO.Code = expenseVo.Code;
            expenseEditReqRO.Type = expenseVo.Type;
            expenseEditReqRO.Description = expenseVo.Description;
            expenseEditReqRO.Money = expenseVo.Money;
            expenseEditReqRO.AddTime = expenseVo.AddTime;
            expenseEditReqRO.AccountId = expenseVo.AccountId;
            expenseEditReqRO.AccountName = expenseVo.AccountName;
            // The same four checks follow in the same order, so a failed edit reports the same
            // codes and messages as a failed add.
            var remoteResponse = ExpenseHttpService.Edit(expenseEditReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id">记录Id</param>
        /// <returns></returns>
        public BizVo Remove(string id)
        {
            // The id is sent as given; whether it exists is judged only by the server's Code.
            var remoteResponse = ExpenseHttpService.Del(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                // A failure from the server is returned as is, so the caller sees the record as
                // unchanged.
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="idList">记录Id列表</param>
        /// <returns></returns>
        public BizVo RemoveBatch(List<string> idList)
        {
            // idList is wrapped without a check for null, empty or duplicate ids; the server's
            // reply decides the outcome.
            ExpenseDelBatchReqRO expenseDelBatchReqRO = new ExpenseDelBatchReqRO();
            expenseDelBatchReqRO.IdList = idList;
            var remoteResponse = ExpenseHttpService.DelBatch(expenseDelBatchReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            // The whole batch gets a single Code, so the result cannot report which ids failed.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        #endregion
    }
}
