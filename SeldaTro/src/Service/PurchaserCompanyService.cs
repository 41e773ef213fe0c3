/*
 * Fetches and saves a purchaser company's profile through an injected HTTP service and turns each
 * remote reply into a BizVo result. Both public methods run the same checks in the same order. A
 * null response, a status other than 200, a null body, a business code other than 1000, or null
 * data each end in a failure. Only a reply that passes all five is copied, field by field, into a
 * new PurchaserCompanyVo. Save sends only its arguments, but the view it returns is filled from
 * what the server sends back.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;

namespace SeldaTro.Service
{
    /// <summary>
    /// The container creates this class and sets PurchaserCompanyHttpService by property injection,
    /// so both methods dereference it without checking it first.
    /// </summary>
    [InjectService]
    public class PurchaserCompanyService
    {
        [InjectProperty]
        public PurchaserCompanyHttpService PurchaserCompanyHttpService { get; set; }

        /// <summary>
        /// 获取响应数据
        /// </summary>
        public BizVo<PurchaserCompanyVo> GetDetail()
        {
            RemoteResponse<HttpRemote<PurchaserCompanyRespRO>> httpResponse = PurchaserCompanyHttpService.Info();
            // 网络状态异常
            if (httpResponse == null)
            {
                // A null response is the only case given the explicit code 1500; the later
                // failures either carry the server's own code or use the message-only overload.
                return BizVo.Failure<PurchaserCompanyVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            // 服务器状态异常
            if (httpResponse.StatusCode != 200)
            {
                // Only exactly 200 passes, so any other status, including other 2xx values,
                // becomes a generic failure.
                return BizVo.Failure<PurchaserCompanyVo>("服务器发生错了");
            }
            // 无效数据
            HttpRemote<PurchaserCompanyRespRO> curRespBody = httpResponse.Body;
            if (curRespBody == null)
            {
                return BizVo.Failure<PurchaserCompanyVo>("服务器发生错了,原因：无效数据");
            }
            // 业务异常
            if (curRespBody.Code != 1000)
            {
                // 1000 is the success code inside the body; any other value is passed on unchanged
                // with the server's Mistake text, so a body with Code 2001 yields a failure
                // carrying 2001.
                return BizVo.Failure<PurchaserCompanyVo>(curRespBody.Code, curRespBody.Mistake);
            }
            // 无效数据
            if (curRespBody.Data == null)
            {
                return BizVo.Failure<PurchaserCompanyVo>("服务器发生错了,原因：无效数据");
            }
            PurchaserCompanyRespRO respRo = curRespBody.Data;
            // Response fields are copied one by one, so any field left out of this list keeps its
            // default value in the returned view.
            PurchaserCompanyVo purchaserCompanyVo = new PurchaserCompanyVo();
            if (respRo != null)
            {
                purchaserCompanyVo.Id = respRo.Id;
                purchaserCompanyVo.CompanyName = respRo.CompanyName;
                purchaserCompanyVo.Address = respRo.Address;
                purchaserCompanyVo.DetailAddress = respRo.DetailAddress;
                purchaserCompanyVo.Avatar = respRo.Avatar;
                purchaserCompanyVo.Region = respRo.Region;
                purchaserCompanyVo.Contact = respRo.Contact;
                purchaserCompanyVo.Description = respRo.Description;
                purchaserCompanyVo.Phone = respRo.Phone;
                purchaserCompanyVo.Avatar = respRo.Avatar;
            }
            return BizVo.Success<PurchaserCompanyVo>(purchaserCompanyVo);
        }
        /// <summary>
        /// 保存公司信息
        /// </summary>
        /// <param name="companyName">公司名称</param>
        /// <param name="phone">联系方式</param>
        /// <param name="contact">联系人</param>
        /// <param name="region">区域</param>
        /// <param name="address">详细地址</param>
        /// <param name="description">备注</param>
        /// <returns></returns>
        public BizVo<PurchaserCompanyVo> Save(string companyName, string phone, string contact, string region, string address, string description,string avatar)
        {
            // The request is built only from the arguments; it has no Id or DetailAddress, yet
            // both are later read from the response into the view.
            PurchaserCompanyReqRO purchaserCompanyReqRO = new PurchaserCompanyReqRO();
            purchaserCompanyReqRO.CompanyName = companyName;
            purchaserCompanyReqRO.Phone = phone;
            purchaserCompanyReqRO.Contact = contact;
            purchaserCompanyReqRO.Region = region;
            purchaserCompanyReqRO.Address = address;
            purchaserCompanyReqRO.Description = description;
            purchaserCompanyReqRO.Avatar = avatar;
            // Runs the same checks as GetDetail, ordered so that each property is read only after
            // its holder is known to be non-null.
            RemoteResponse<HttpRemote<PurchaserCompanyRespRO>> httpResponse = PurchaserCompanyHttpService.Save(purchaserCompanyReqRO);
            // 网络状态异常
            if (httpResponse == null)
            {
                return BizVo.Failure<PurchaserCompanyVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            // 服务器状态异常
            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<PurchaserCompanyVo>("服务器发生错了");
            }
            // 无效数据
            HttpRemote<PurchaserCompanyRespRO> curRespBody = httpResponse.Body;
            if (curRespBody == null)
            {
                return BizVo.Failure<PurchaserCompanyVo>("服务器发生错了,原因：无效数据");
            }
            // 业务异常
            if (curRespBody.Code != 1000)
            {
                return BizVo.Failure<PurchaserCompanyVo>(curRespBody.Code, curRespBody.Mistake);
            }
            // 无效数据
            if (curRespBody.Data == null)
            {
                return BizVo.Failure<PurchaserCompanyVo>("服务器发生错了,原因：无效数据");
            }
            PurchaserCompanyRespRO respRo = curRespBody.Data;

            // The returned view shows the record as the server reports it after saving, not the
            // argument values passed in.
            PurchaserCompanyVo purchaserCompanyVo = new PurchaserCompanyVo();
            if (respRo != null)
            {
                purchaserCompanyVo.Id = respRo.Id;
                purchaserCompanyVo.CompanyName = respRo.CompanyName;
                purchaserCompanyVo.Address = respRo.Address;
                purchaserCompanyVo.Avatar = respRo.Avatar;
                purchaserCompanyVo.Region = respRo.Region;
                purchaserCompanyVo.Contact = respRo.Contact;
                purchaserCompanyVo.Description = respRo.Description;
                purchaserCompanyVo.Phone = respRo.Phone;
                purchaserCompanyVo.Avatar = respRo.Avatar;
                purchaserCompanyVo.DetailAddress = respRo.DetailAddress;
            }
            return BizVo.Success<PurchaserCompanyVo>(purchaserCompanyVo);
        }
    }
}
