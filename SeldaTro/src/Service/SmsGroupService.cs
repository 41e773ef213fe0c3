/*
 * Wraps the remote SMS group HTTP calls for listing, sending and viewing, and turns each reply
 * into a BizVo result. Each method runs the same chain of checks in order: a null response, then a
 * status other than 200, then a null body, then a body code other than 1000. Only after all of
 * these pass does it map data between remote objects and view objects. The injected
 * SmsGroupHttpService is the only shared state, so it must be set before any method is called, or
 * the first call throws a NullReferenceException.
 */
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    [InjectService]
    public class SmsGroupService
    {
        /// <summary>
        /// Set by the injection framework; none of the methods check it for null before using it.
        /// </summary>
        [InjectProperty]
        public SmsGroupHttpService SmsGroupHttpService { set; get; }

        /// <summary>
        /// With the defaults, the first page of 30 records is requested; all arguments go to the
        /// remote call unchanged.
        /// </summary>
        public BizVo<List<SmsGroupVo>> GetAllByPage(string startTime, string endTime, int status, string keyword, int pageIndex = 1, int pageSize = 30)
        {
            var remoteResponse = SmsGroupHttpService.List(startTime, endTime, status, keyword, pageIndex, pageSize);
            // A null response is reported with the fixed code 1500, kept apart from the
            // server-side failures below, which carry only a message.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<SmsGroupVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<SmsGroupVo>>("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure<List<SmsGroupVo>>("服务器发生错了,原因：无效数据");
            // The server's own code and message are passed straight through, so the caller sees
            // the remote error as it was sent.
            if (body.Code != 1000)
            {
                return BizVo.Failure<List<SmsGroupVo>>(body.Code, body.Mistake);
            }
            // A null or empty Data list still counts as success and returns an empty list, not a
            // failure.
            var vos = new List<SmsGroupVo>();
            var remote = body.Data;
            if (remote != null && remote.Count > 0)
            {
                foreach (var vo in remote)
                {
                    // Only these eight fields are copied; the receiver list is left unset for list
                    // results.
                    var vo2 = new SmsGroupVo();
                    vo2.Id = vo.Id;
                    vo2.TotalSenderCount = vo.TotalSenderCount;
                    vo2.Content = vo.Content;
                    vo2.SendTime = vo.SendTime;
                    vo2.WorkerName = vo.WorkerName;
                    vo2.WorkerId = vo.WorkerId;
                    vo2.AddTime = vo.AddTime;
                    vo2.LastUpdateTime = vo.LastUpdateTime;
                    vos.Add(vo2);
                }
            }
            return BizVo.Success(vos);
        }

        /// <summary>
        /// A null receiver list is not an error; the request is sent with an empty ReceiverList
        /// instead.
        /// </summary>
        public BizVo SendSms(string content, List<SmsGroupReceiverVo> smsGroupReceiverVoList)
        {
            var smsGroupAddReqRO = new SmsGroupAddReqRO();
            smsGroupAddReqRO.Content = content;
            List<SmsGroupReceiverAddReqRO> smsGroupReceiverAddReqROList = new List<SmsGroupReceiverAddReqRO>();
            if (smsGroupReceiverVoList != null)
                foreach (var smsGroupReceiverVo in smsGroupReceiverVoList)
                {
                    var smsGroupReceiverAddReqRO = new SmsGroupReceiverAddReqRO();
                    smsGroupReceiverAddReqRO.ReceiverId = smsGroupReceiverVo.ReceiverId;
                    smsGroupReceiverAddReqRO.ReceiverName = smsGroupReceiverVo.ReceiverName;
                    smsGroupReceiverAddReqRO.Phone = smsGroupReceiverVo.Phone;
                    smsGroupReceiverAddReqRO.FromType = smsGroupReceiverVo.FromType;
                    smsGroupReceiverAddReqROList.Add(smsGroupReceiverAddReqRO);
                }
            smsGroupAddReqRO.ReceiverList = smsGroupReceiverAddReqROList;
            var remoteResponse = SmsGroupHttpService.Send(smsGroupAddReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            // On success no data is returned, only the success state.
            return BizVo.Success();
        }

        public BizVo<SmsGroupVo> GetDetail(long id)
        {
            var remoteResponse = SmsGroupHttpService.View(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure<SmsGroupVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<SmsGroupVo>("服务器发生错了");
            }
            var body = remoteResponse.Body;
            if (body == null)
                return BizVo.Failure<SmsGroupVo>("服务器发生错了,原因：无效数据");
            if (body.Code != 1000)
            {
                return BizVo.Failure<SmsGroupVo>(body.Code, body.Mistake);
            }
            // Unlike GetAllByPage, a missing Data object is a failure here even when the code is
            // 1000.
            if (body.Data == null)
            {
                return BizVo.Failure<SmsGroupVo>("服务器发生错了,原因：无效数据");
            }
            var data = body.Data;
            // TotalSenderCount, AddTime and LastUpdateTime are not copied in the detail view.
            var vo = new SmsGroupVo();
            vo.Id = data.Id;
            vo.Content = data.Content;
            vo.WorkerId = data.WorkerId;
            vo.WorkerName = data.WorkerName;
            vo.SendTime = data.SendTime;
            var smsGroupReceiverRespROList =data.SmsGroupReceiverList;
            var smsGroupReceiverVoList = new List<SmsGroupReceiverVo>();
            if (smsGroupReceiverRespROList != null)
                foreach (var smsGroupReceiverRO in smsGroupReceiverRespROList)
                {
                    var smsGroupReceiverVo = new SmsGroupReceiverVo();
                    smsGroupReceiverVo.Id = smsGroupReceiverRO.Id;
                    smsGroupReceiverVo.ReceiverId = smsGroupReceiverRO.ReceiverId;
                    smsGroupReceiverVo.ReceiverName = smsGroupReceiverRO.ReceiverName;
                    smsGroupReceiverVo.Phone = smsGroupReceiverRO.Phone;
                    // The remote FromType may be null; a null becomes 0, so a receiver with no
                    // type reports 0.
                    smsGroupReceiverVo.FromType = smsGroupReceiverRO.FromType ?? 0;
                    smsGroupReceiverVoList.Add(smsGroupReceiverVo);
                }
            vo.SmsGroupReceiverList = smsGroupReceiverVoList;
            return BizVo.Success(vo);
        }
    }
}
