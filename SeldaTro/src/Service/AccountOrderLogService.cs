/*
 * Fetches an account's transaction records and their totals from a remote HTTP service and turns
 * the replies into view objects wrapped in BizVo results. Both methods check the reply in the same
 * order (no response, non-OK status, missing body, then a body code other than 1000), and each
 * check returns a failure before any data is read. The paged method also saves the requested time
 * range to the data config after a successful fetch.
 */
using System.Collections.Generic;
using SeldaTro.Model.Entity;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 账户交易记录
    /// </summary>
    [InjectService]
    public class AccountOrderLogService
    {
        /// <summary>
        /// Set by the injection framework rather than a constructor, so it must be assigned before
        /// either method is called.
        /// </summary>
        [InjectProperty]
        public AccountOrderLogHttpService AccountOrderLogHttpService { get; set; }



        /// <summary>
        /// 获取全部交易记录（分页）
        /// </summary>
        public BizVo<List<AccountOrderLogVo>> GetAllPage(string accountId, string sTime, string eTime, int pageIndex = 1, int pageSize = 20)
        {
            // The page index and page size are sent to the remote service as given; no paging
            // happens on this side.
            var result = AccountOrderLogHttpService.List(accountId, sTime, eTime, pageIndex, pageSize);
            // A null result is reported with code 1500, separate from the HTTP and body failures
            // below.
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure<List<AccountOrderLogVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Any status other than 200, including other 2xx codes, is a failure.
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<AccountOrderLogVo>>("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure<List<AccountOrderLogVo>>("服务器发生错了,原因：无效数据");
            }

            // The server's own code and message are passed to the caller unchanged, so callers see
            // the server's failure code rather than a local one.
            if (body.Code != 1000)
            {
                return BizVo.Failure<List<AccountOrderLogVo>>(body.Code, body.Mistake);
            }
            var accountOrderLogVoList = new List<AccountOrderLogVo>();
            var data = body.Data;
            // A null or empty Data still succeeds, with an empty list.
            if (data != null && data.Count > 0)
            {
                foreach (AccountOrderLogRespRO accountOrderLogRespRo in data)
                {
                    var accountOrderLogVo = new AccountOrderLogVo();
                    accountOrderLogVo.Id = accountOrderLogRespRo.Id;
                    accountOrderLogVo.AccountId = accountOrderLogRespRo.AccountId;
                    accountOrderLogVo.AccountName = accountOrderLogRespRo.AccountName;
                    accountOrderLogVo.AccountOriginPrice = accountOrderLogRespRo.AccountOriginPrice;
                    accountOrderLogVo.DataNo = accountOrderLogRespRo.DataNo;
                    accountOrderLogVo.DataId = accountOrderLogRespRo.DataId;
                    // A null DataType becomes the default value of its underlying type.
                    accountOrderLogVo.DataType = accountOrderLogRespRo.DataType.GetValueOrDefault();
                    // The reply's DataType fields are renamed to OrderType fields on the view
                    // object.
                    accountOrderLogVo.OrderTypeCode = accountOrderLogRespRo.DataTypeCode;
                    accountOrderLogVo.OrderTypeName = accountOrderLogRespRo.DataTypeName;
                    accountOrderLogVo.AccumulatePrice = accountOrderLogRespRo.AccumulatePrice;
                    accountOrderLogVo.Price = accountOrderLogRespRo.Price;
                    accountOrderLogVo.Remark = accountOrderLogRespRo.Remark;
                    accountOrderLogVo.Description = accountOrderLogRespRo.Description;
                    accountOrderLogVo.AddTime = accountOrderLogRespRo.AddTime;
                    accountOrderLogVoList.Add(accountOrderLogVo);
                }
            }
            //记录上次交易记录的时间区间
            string conValue =
                Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string>() { { "sTime", sTime },
                { "eTime", eTime } });
            // Reached only on success, so a failed fetch leaves the saved range unchanged. The
            // value is a JSON object with keys sTime and eTime, holding the strings exactly as
            // passed in.
            GBiz.DataConfigService.SetDataConfig("UsedAccountRecordDate", conValue);
            return BizVo.Success(accountOrderLogVoList);
        }

        /// <summary>
        /// Uses the same failure checks as GetAllPage, but saves nothing to the data config.
        /// </summary>
        public BizVo<AccountOrderLogSummaryVo> GetAllSummary(string accountId, string sTime, string eTime)
        {
            var accountOrderLogSummaryVo = new AccountOrderLogSummaryVo();
            var result = AccountOrderLogHttpService.ListSummary(accountId, sTime, eTime);
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure<AccountOrderLogSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<AccountOrderLogSummaryVo>("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure<AccountOrderLogSummaryVo>("服务器发生错了,原因：无效数据");
            }

            if (body.Code != 1000)
            {
                return BizVo.Failure<AccountOrderLogSummaryVo>(body.Code, body.Mistake);
            }
            var data = body.Data;
            // The four totals are copied straight from the reply without any change.
            accountOrderLogSummaryVo.OrderCount = data.OrderCount;
            accountOrderLogSummaryVo.InComePrice = data.InComePrice;
            accountOrderLogSummaryVo.ExpendPrice = data.ExpendPrice;
            accountOrderLogSummaryVo.RemainPrice = data.RemainPrice;
            return BizVo.Success(accountOrderLogSummaryVo);
        }
    }
}
