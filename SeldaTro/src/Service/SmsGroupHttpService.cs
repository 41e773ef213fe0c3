using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// [小程序]短信群发Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Applet/SmsGroup")]
    public interface SmsGroupHttpService
    {
        /// <summary>
        /// 短信群发列表列表
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<SmsGroupRespRO>>> List(String startTime, String endTime, int status, String keyword, int pageIndex, int pageSize);


        /// <summary>
        /// 发送群发短信
        /// </summary>
        [PostMapping("send", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Send(SmsGroupAddReqRO smsGroupAddReqRo);

        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<SmsGroupRespRO>> View(long id);
    }
}
