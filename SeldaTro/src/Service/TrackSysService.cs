/*
 * Fetches the address of the trace feature's intro video through TrackSysHttpService and wraps it
 * in a BizVo. It uses the same checks as the scan service: code 1500 for no response, a generic
 * error for a bad status or empty body, and the server's own code and message when the business
 * code is not 1000.
 */
using Valnetia.SDK.Inject.Annotation;
using SeldaTro.Model.Vo;

namespace SeldaTro.Service
{
    /// <summary>
    /// 追溯系统服务类
    /// </summary>
    [InjectService]
    public class TrackSysService
    {
        [InjectProperty]
        public TrackSysHttpService TrackSysHttpService { get; set; }

        /// <summary>
        /// 追溯功能介绍视频地址
        /// </summary>
        public BizVo<string> Video()
        {
            var response = TrackSysHttpService.Video();
            if (response == null)
                return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");

            if (response.StatusCode != 200)
                return BizVo.Failure<string>("服务器发生错了");

            var result = response.Body;
            if (result == null)
                return BizVo.Failure<string>("服务器发生错了,原因：无效数据");

            if (result.Code != 1000)
                return BizVo.Failure<string>(result.Code, result.Mistake);

            // A successful result can still carry a null address if the server sent no data.
            return BizVo.Success(result.Data);
        }
    }
}
