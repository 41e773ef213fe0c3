/*
 * Uploads an image file through ImageHttpService and turns the reply into a BizVo. It checks in
 * turn for no response, a non-OK HTTP status, an empty body and a business code other than 1000.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using NLog;

namespace SeldaTro.Service
{
    [InjectService]
    public class ImageService
    {

        public BizVo<string> Upload(string filePath)
        {
            RemoteResponse<HttpRemote<string>> remoteResponse = GBiz.GetService<ImageHttpService>().Upload(filePath);
            if (remoteResponse == null)
            {
                return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (remoteResponse.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<string>("服务器发生错了");
            }

            HttpRemote<string> remote = remoteResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure<string>("服务器发生错了,原因：无效数据");
            }
            // Only code 1000 counts as success; any other code is returned with its message
            // unchanged.
            if (remote.Code != 1000)
            {
                return BizVo.Failure<string>(remote.Code, remote.Mistake);
            }

            return BizVo.Success<string>(remote.Data);
        }



    }
}
