/*
 * Wraps the trader HTTP client for the UI layer with two calls, a paged list filtered by name and
 * a delete by id. Both call the injected TallyTraderHttpService and apply the same checks in
 * order: no response, failed status, missing body, then a code other than 1000. The first failure
 * is returned as a BizVo. The list copies each response row into a TallyTraderVo, including its
 * payee, payer and difference totals.
 */
using System.Collections.Generic;
using SeldaTro.Model.Lite;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote.RBO;
using Valnetia.SDK.Remote;
using SeldaTro.Model.Remote;

namespace SeldaTro.Service
{
    [InjectService]
    public class TallyTraderService
    {
        #region 注入
        /// <summary>
        /// Set by injection; both methods use it without a null check.
        /// </summary>
        [InjectProperty]
        public TallyTraderHttpService TallyTraderHttpService { get; set; }
        #endregion
        #region 查询
        /// <summary>
        /// 根据页数查询
        /// </summary>
        public BizVo<List<TallyTraderVo>> GetAllByPage(string name, int pageIndex = 1, int pageSize = 30)
        {
            // name is the only filter; pageIndex defaults to 1 and pageSize to 30.
            RemoteResponse<HttpRemote<List<TallyTraderRespRO>>> response = TallyTraderHttpService.List(name, pageIndex, pageSize);
            if (response == null)
            {
                return BizVo.Failure<List<TallyTraderVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != RemoteState.Successed)
            {
                return BizVo.Failure<List<TallyTraderVo>>("服务器发生错了");
            }

            HttpRemote<List<TallyTraderRespRO>> respRO = response.Body;
            if (respRO == null)
            {
                return BizVo.Failure<List<TallyTraderVo>>("服务器发生错了,原因：无效数据");
            }
            if (respRO.Code != 1000)
            {
                return BizVo.Failure<List<TallyTraderVo>>(respRO.Code, respRO.Mistake);
            }

            List<TallyTraderVo> list = new List<TallyTraderVo>();
            List<TallyTraderRespRO> roList = respRO.Data;
            // Null or empty Data still gives a success with an empty list.
            if (roList != null && roList.Count > 0)
            {
                foreach (TallyTraderRespRO ro in roList)
                {
                    TallyTraderVo vo = new TallyTraderVo
                    {
                        Id = ro.Id,
                        Name = ro.Name,
                        Phone = ro.Phone,
                        TallyPayeeMoney = ro.TallyPayeeMoney,
                        TallyPayeeNumber = ro.TallyPayeeNumber,
                        TallyPayerMoney = ro.TallyPayerMoney,
                        TallyPayerNumber = ro.TallyPayerNumber,
                        TallyDifferMoney = ro.TallyDifferMoney,
                        AddTime = ro.AddTime,
                        LastUpdateTime = ro.LastUpdateTime
                    };
                    list.Add(vo);
                }
            }
            return BizVo.Success<List<TallyTraderVo>>(list);
        }

        #endregion

        #region 增删改
        /// <summary>
        /// 删除
        /// </summary>
        public BizVo Remove(string id)
        {
            // A null response maps to code 1500 with the network message. A server code other than
            // 1000 is passed through with its Mistake text.
            RemoteResponse<HttpRemote> response = TallyTraderHttpService.Del(id);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != RemoteState.Successed)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote respRO = response.Body;
            if (respRO == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (respRO.Code != 1000)
            {
                return BizVo.Failure(respRO.Code, respRO.Mistake);
            }
            return BizVo.Success();
        }
        #endregion
    }
}
