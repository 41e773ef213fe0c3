/*
 * Wraps the injected remote HTTP service for track templates, exposing paged listing, add, edit,
 * detail and remove as BizVo results. Each method calls one method of TrackTemplateHttpService and
 * then runs the same four checks in order: a null response, a non-200 status, a null body, and
 * finally the body Code, where only 1000 counts as success. Add and Edit first check the name,
 * then copy the view object field by field into a request object together with its route list.
 * GetAllByPage and GetDetail copy the response objects back into view objects. The injected
 * property is the only state shared by the methods.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 规则模板服务
    /// </summary>
    [InjectService]
    public class TrackTemplateService
    {

        /// <summary>
        /// Filled in by the injector; every method uses it without a null check, so it must be set
        /// before any method is called.
        /// </summary>
        [InjectProperty]
        public TrackTemplateHttpService TrackTemplateHttpService { get; set; }

        /// <summary>
        /// 按页获取规则模板列表
        /// </summary>
        public BizVo<List<TrackTemplateVo>> GetAllByPage(string keyword, int pageIndex = 1, int pageSize = 30)
        {
            // Keyword and paging are passed through unchanged; with the defaults the call asks for
            // page 1 with 30 rows.
            RemoteResponse<HttpRemote<List<TrackTemplateRespRO>>> response = TrackTemplateHttpService.List(keyword, pageIndex, pageSize);

            // A null response is reported with the explicit code 1500, which lets callers tell a
            // network problem apart from the later server failures, since those pass only a
            // message.
            if (response == null)
            {
                return BizVo.Failure<List<TrackTemplateVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any status other than 200 counts as a server error, including other 2xx codes such
            // as 204, and the body is not read at all.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<TrackTemplateVo>>("服务器发生错了");
            }

            HttpRemote<List<TrackTemplateRespRO>> remote = response.Body;

            // A 200 response with no parsed body is treated as invalid data and not as an empty
            // result.
            if (remote == null)
            {
                return BizVo.Failure<List<TrackTemplateVo>>("服务器发生错了,原因：无效数据");
            }
            else
            {
                // 1000 is the only business code accepted; any other code is returned to the
                // caller together with the server's Mistake text, so the server's own codes and
                // messages reach the UI unchanged.
                if (remote.Code == 1000)
                {
                    List<TrackTemplateVo> dataList = new List<TrackTemplateVo>();
                    List<TrackTemplateRespRO> data = remote.Data;

                    // A null or empty Data still yields success with an empty list, so a page with
                    // no rows is not reported as an error; GetDetail handles null Data
                    // differently.
                    if (data != null && data.Count > 0)
                    {
                        foreach (TrackTemplateRespRO item in data)
                        {
                            // Fields are copied one by one, so a field added to the response
                            // object reaches the view only if it is also added here. The route
                            // list is not set in the listing, only in GetDetail.
                            TrackTemplateVo trackTemplateVo = new TrackTemplateVo();
                            trackTemplateVo.Id = item.Id;
                            trackTemplateVo.Name = item.Name;
                            trackTemplateVo.ProductName = item.ProductName;
                            trackTemplateVo.ProductProvinceCode = item.ProductProvinceCode;
                            trackTemplateVo.ProductProvinceName = item.ProductProvinceName;
                            trackTemplateVo.ProductCityCode = item.ProductCityCode;
                            trackTemplateVo.ProductCityName = item.ProductCityName;
                            trackTemplateVo.ProductDistrictCode = item.ProductDistrictCode;
                            trackTemplateVo.ProductDistrictName = item.ProductDistrictName;
                            trackTemplateVo.ListingDate = item.ListingDate;
                            trackTemplateVo.QualityExpiration = item.QualityExpiration;
                            trackTemplateVo.EnterpriseName = item.EnterpriseName;
                            trackTemplateVo.EnterpriseAddress = item.EnterpriseAddress;
                            trackTemplateVo.EnterpriseDescription = item.EnterpriseDescription;
                            trackTemplateVo.EnterpriseProvinceCode = item.EnterpriseProvinceCode;
                            trackTemplateVo.EnterpriseProvinceName = item.EnterpriseProvinceName;
                            trackTemplateVo.EnterpriseCityCode = item.EnterpriseCityCode;
                            trackTemplateVo.EnterpriseCityName = item.EnterpriseCityName;
                            trackTemplateVo.EnterpriseDistrictCode = item.EnterpriseDistrictCode;
                            trackTemplateVo.EnterpriseDistrictName = item.EnterpriseDistrictName;
                            dataList.Add(trackTemplateVo);
                        }
                    }

                    return BizVo.Success<List<TrackTemplateVo>>(dataList);
                }
                else
                {
                    return BizVo.Failure<List<TrackTemplateVo>>(remote.Code, remote.Mistake);
                }
            }

        }
        /// <summary>
        /// 新增追溯模板
        /// </summary>
        public BizVo Add(TrackTemplateVo trackTemplateVo)
        {
            // The caller must pass a non-null object whose TrackRouteList is also non-null,
            // because both are dereferenced without checks. A name that is null, empty or only
            // whitespace, for example "  ", stops the add before any request is built.
            if (string.IsNullOrWhiteSpace(trackTemplateVo.Name))
            {
                return BizVo.Failure("打印模板不能为空");
            }

            // The add request carries no template Id and no route Ids; Edit differs by sending
            // both.
            TrackTemplateAddReqRO trackTemplateAddReqRO = new TrackTemplateAddReqRO();
            trackTemplateAddReqRO.Name = trackTemplateVo.Name;
            trackTemplateAddReqRO.ProductName = trackTemplateVo.ProductName;
            trackTemplateAddReqRO.ProductProvinceCode = trackTemplateVo.ProductProvinceCode;
            trackTemplateAddReqRO.ProductProvinceName = trackTemplateVo.ProductProvinceName;
            trackTemplateAddReqRO.ProductCityCode = trackTemplateVo.ProductCityCode;
            trackTemplateAddReqRO.ProductCityName = trackTemplateVo.ProductCityName;
            trackTemplateAddReqRO.ProductDistrictCode = trackTemplateVo.ProductDistrictCode;
            trackTemplateAddReqRO.ProductDistrictName = trackTemplateVo.ProductDistrictName;
            trackTemplateAddReqRO.ListingDate = trackTemplateVo.ListingDate;
            trackTemplateAddReqRO.QualityExpiration = trackTemplateVo.QualityExpiration;
            trackTemplateAddReqRO.EnterpriseName = trackTemplateVo.EnterpriseName;
            trackTemplateAddReqRO.EnterpriseAddress = trackTemplateVo.EnterpriseAddress;
            trackTemplateAddReqRO.EnterpriseDescription = trackTemplateVo.EnterpriseDescription;
            trackTemplateAddReqRO.EnterpriseProvinceCode = trackTemplateVo.EnterpriseProvinceCode;
            trackTemplateAddReqRO.EnterpriseProvinceName = trackTemplateVo.EnterpriseProvinceName;
            trackTemplateAddReqRO.EnterpriseCityCode = trackTemplateVo.EnterpriseCityCode;
            trackTemplateAddReqRO.EnterpriseCityName = trackTemplateVo.EnterpriseCityName;
            trackTemplateAddReqRO.EnterpriseDistrictCode = trackTemplateVo.EnterpriseDistrictCode;
            trackTemplateAddReqRO.EnterpriseDistrictName = trackTemplateVo.EnterpriseDistrictName;

            // The routes are copied in list order; an empty list sends a template with no routes.
            List<TrackRouteVo> trackRouteVoList = trackTemplateVo.TrackRouteList;

            List<TrackRouteAddReqRO> trackRouteEditReqROList = new List<TrackRouteAddReqRO>();

            foreach (TrackRouteVo item in trackRouteVoList)
            {
                TrackRouteAddReqRO trackRouteEditReqRO = new TrackRouteAddReqRO();
                trackRouteEditReqRO.DocName = item.DocName;
                trackRouteEditReqRO.TrackTime = item.TrackTime;

                // A missing Sequence is sent as 0. For example, routes with sequences 1, null and
                // 3 go out as 1, 0 and 3.
                trackRouteEditReqRO.Sequence = item.Sequence ?? default(int);

                trackRouteEditReqROList.Add(trackRouteEditReqRO);
            }

            // The route list is attached only after every route has been converted, so the request
            // always carries the complete list.
            trackTemplateAddReqRO.TrackRouteList = trackRouteEditReqROList;

            // 同步到服务器
            RemoteResponse<HttpRemote> response = TrackTemplateHttpService.Add(trackTemplateAddReqRO);

            // The response checks below match GetAllByPage, except that success carries no data.
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote remote = response.Body;

            if (remote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            else
            {
                // Code 1000 means the add succeeded; nothing from the body is returned to the
                // caller.
                if (remote.Code == 1000)
                {
                    return BizVo.Success();
                }
                else
                {
                    return BizVo.Failure(remote.Code, remote.Mistake);
                }
            }
        }
        /// <summary>
        /// 编辑追溯模板
        /// </summary>
        public BizVo Edit(TrackTemplateVo trackTemplateVo)
        {
            // Same preconditions as Add: a non-null view object, a non-null route list and a name
            // that is not blank.
            if (string.IsNullOrWhiteSpace(trackTemplateVo.Name))
            {
                return BizVo.Failure("打印模板不能为空");
            }

            TrackTemplateEditReqRO trackTemplateEditReqRO = new TrackTemplateEditReqRO();
            // A null template Id is sent as 0, so the caller must fill Id for the edit to point at
            // an existing template.
            trackTemplateEditReqRO.Id = trackTemplateVo.Id ?? default(long);
            trackTemplateEditReqRO.Name = trackTemplateVo.Name;
            trackTemplateEditReqRO.ProductName = trackTemplateVo.ProductName;
            trackTemplateEditReqRO.ProductProvinceCode = trackTemplateVo.ProductProvinceCode;
            trackTemplateEditReqRO.ProductProvinceName = trackTemplateVo.ProductProvinceName;
            trackTemplateEditReqRO.ProductCityCode = trackTemplateVo.ProductCityCode;
            trackTemplateEditReqRO.ProductCityName = trackTemplateVo.ProductCityName;
            trackTemplateEditReqRO.ProductDistrictCode = trackTemplateVo.ProductDistrictCode;
            trackTemplateEditReqRO.ProductDistrictName = trackTemplateVo.ProductDistrictName;
            trackTemplateEditReqRO.ListingDate = trackTemplateVo.ListingDate;
            trackTemplateEditReqRO.QualityExpiration = trackTemplateVo.QualityExpiration;
            trackTemplateEditReqRO.EnterpriseName = trackTemplateVo.EnterpriseName;
            trackTemplateEditReqRO.EnterpriseAddress = trackTemplateVo.EnterpriseAddress;
            trackTemplateEditReqRO.EnterpriseDescription = trackTemplateVo.EnterpriseDescription;
            trackTemplateEditReqRO.EnterpriseProvinceCode = trackTemplateVo.EnterpriseProvinceCode;
            trackTemplateEditReqRO.EnterpriseProvinceName = trackTemplateVo.EnterpriseProvinceName;
            trackTemplateEditReqRO.EnterpriseCityCode = trackTemplateVo.EnterpriseCityCode;
            trackTemplateEditReqRO.EnterpriseCityName = trackTemplateVo.EnterpriseCityName;
            trackTemplateEditReqRO.EnterpriseDistrictCode = trackTemplateVo.EnterpriseDistrictCode;
            trackTemplateEditReqRO.EnterpriseDistrictName = trackTemplateVo.EnterpriseDistrictName;

            List<TrackRouteVo> trackRouteVoList = trackTemplateVo.TrackRouteList;

            List<TrackRouteEditReqRO> trackRouteEditReqROList = new List<TrackRouteEditReqRO>();

            // Every route in the view is sent, so the request describes the full route list of the
            // template.
            foreach (TrackRouteVo item in trackRouteVoList)
            {
                TrackRouteEditReqRO trackRouteEditReqRO = new TrackRouteEditReqRO();
                // A route with no Id is sent with Id 0; routes that were loaded through GetDetail
                // keep their server Id through this copy.
                trackRouteEditReqRO.Id = item.Id ?? default(long);
                trackRouteEditReqRO.DocName = item.DocName;
                trackRouteEditReqRO.TrackTime = item.TrackTime;
                // A missing Sequence becomes 0 here as well, the same as in Add.
                trackRouteEditReqRO.Sequence = item.Sequence ?? default(int);

                trackRouteEditReqROList.Add(trackRouteEditReqRO);
            }

            trackTemplateEditReqRO.TrackRouteList = trackRouteEditReqROList;

            // 同步到服务器
            RemoteResponse<HttpRemote> response = TrackTemplateHttpService.Edit(trackTemplateEditReqRO);

            // The response checks below match Add: network failure 1500, a non-200 status, a
            // missing body, then the business code.
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote remote = response.Body;

            if (remote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            else
            {
                // Success returns no data, so a caller that needs the updated template must call
                // GetDetail again.
                if (remote.Code == 1000)
                {
                    return BizVo.Success();
                }
                else
                {
                    return BizVo.Failure(remote.Code, remote.Mistake);
                }
            }
        }

        /// <summary>
        /// 追溯模板详情
        /// </summary>
        public BizVo<TrackTemplateVo> GetDetail(long id)
        {
            // Fetches a single template by id; the id is passed unchanged to View.
            RemoteResponse<HttpRemote<TrackTemplateRespRO>> response = TrackTemplateHttpService.View(id);

            if (response == null)
            {
                return BizVo.Failure<TrackTemplateVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any status other than 200 is reported as a server error before the body is looked
            // at.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<TrackTemplateVo>("服务器发生错了");
            }

            HttpRemote<TrackTemplateRespRO> remote = response.Body;

            // As in the other methods, a missing body counts as invalid data.
            if (remote == null)
            {
                return BizVo.Failure<TrackTemplateVo>("服务器发生错了,原因：无效数据");
            }
            else
            {
                if (remote.Code == 1000)
                {
                    // Unlike the listing, success with a null Data is turned into an invalid-data
                    // failure, so a successful result here always holds a template.
                    if (remote.Data == null)
                    {
                        return BizVo.Failure<TrackTemplateVo>("服务器发生错了,原因：无效数据");
                    }

                    TrackTemplateRespRO trackTemplateRespRO = remote.Data;

                    // The template fields are copied the same way as in GetAllByPage, and here the
                    // route list is added as well, which the listing never fills.
                    TrackTemplateVo trackTemplateVo = new TrackTemplateVo();
                    trackTemplateVo.Id = trackTemplateRespRO.Id;
                    trackTemplateVo.Name = trackTemplateRespRO.Name;
                    trackTemplateVo.ProductName = trackTemplateRespRO.ProductName;
                    trackTemplateVo.ProductProvinceCode = trackTemplateRespRO.ProductProvinceCode;
                    trackTemplateVo.ProductProvinceName = trackTemplateRespRO.ProductProvinceName;
                    trackTemplateVo.ProductCityCode = trackTemplateRespRO.ProductCityCode;
                    trackTemplateVo.ProductCityName = trackTemplateRespRO.ProductCityName;
                    trackTemplateVo.ProductDistrictCode = trackTemplateRespRO.ProductDistrictCode;
                    trackTemplateVo.ProductDistrictName = trackTemplateRespRO.ProductDistrictName;
                    trackTemplateVo.ListingDate = trackTemplateRespRO.ListingDate;
                    trackTemplateVo.QualityExpiration = trackTemplateRespRO.QualityExpiration;
                    trackTemplateVo.EnterpriseName = trackTemplateRespRO.EnterpriseName;
                    trackTemplateVo.EnterpriseAddress = trackTemplateRespRO.EnterpriseAddress;
                    trackTemplateVo.EnterpriseDescription = trackTemplateRespRO.EnterpriseDescription;
                    trackTemplateVo.EnterpriseProvinceCode = trackTemplateRespRO.EnterpriseProvinceCode;
                    trackTemplateVo.EnterpriseProvinceName = trackTemplateRespRO.EnterpriseProvinceName;
                    trackTemplateVo.EnterpriseCityCode = trackTemplateRespRO.EnterpriseCityCode;
                    trackTemplateVo.EnterpriseCityName = trackTemplateRespRO.EnterpriseCityName;
                    trackTemplateVo.EnterpriseDistrictCode = trackTemplateRespRO.EnterpriseDistrictCode;
                    trackTemplateVo.EnterpriseDistrictName = trackTemplateRespRO.EnterpriseDistrictName;

                    List<TrackRouteVo> trackRouteVoList = new List<TrackRouteVo>();

                    // Relies on the server returning a non-null TrackRouteList whenever Data is
                    // present, because the loop reads it without a check.
                    foreach (TrackRouteRespRO item in trackTemplateRespRO.TrackRouteList)
                    {
                        TrackRouteVo trackRouteVo = new TrackRouteVo();
                        trackRouteVo.Id = item.Id;
                        trackRouteVo.DocName = item.DocName;
                        trackRouteVo.TrackTime = item.TrackTime;
                        // Id and Sequence are copied as received, and the routes keep the server's
                        // order without sorting by Sequence, so Edit later sends back the same
                        // order.
                        trackRouteVo.Sequence = item.Sequence;

                        trackRouteVoList.Add(trackRouteVo);
                    }

                    // The list is built fully before it is attached, so the view holds either
                    // every route or none.
                    trackTemplateVo.TrackRouteList = trackRouteVoList;

                    return BizVo.Success<TrackTemplateVo>(trackTemplateVo);
                }
                else
                {
                    // A non-1000 code is passed through with the server's Mistake text, as in
                    // every other method.
                    return BizVo.Failure<TrackTemplateVo>(remote.Code, remote.Mistake);
                }
            }
        }


        /// <summary>
        /// 删除规则模板
        /// </summary>
        public BizVo Remove(long id)
        {
            // 同步到服务器
            RemoteResponse<HttpRemote> response = TrackTemplateHttpService.Del(id);

            // Remove uses the same checks as Add and Edit; a null response is the only case
            // reported with code 1500.
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                // A non-200 status reports a generic server error, and no business code is read
                // from the body.
                return BizVo.Failure("服务器发生错了");
            }

            HttpRemote remote = response.Body;

            if (remote == null)
            {
                // A 200 response with no body is reported as invalid data.
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            else
            {
                // Code 1000 means the delete succeeded; the result carries no data, and any other
                // code is passed on with the server's Mistake text.
                if (remote.Code == 1000)
                {
                    return BizVo.Success();
                }
                else
                {
                    return BizVo.Failure(remote.Code, remote.Mistake);
                }
            }
        }
    }
}
