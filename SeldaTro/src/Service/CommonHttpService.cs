/*
 * Declares an interface marked for remote injection whose methods map to POST endpoints under
 * "Main/Common". Each result is a RemoteResponse wrapping an HttpRemote, typed where the endpoint
 * returns data. CityList and CountyList each take a parent region code, so regions are loaded one
 * level at a time. CheckOrderPower and CheckMemberInfo take no arguments.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
namespace SeldaTro.Service
{
    /// <summary>
    /// 公共http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/Common")]
    public interface CommonHttpService
    {
        /// <summary>
        /// 单件,重量版本
        /// </summary>
        /// <returns></returns>
        [PostMapping("listSingleVolume")]
        RemoteResponse<HttpRemote<List<double>>> ListSingleVolume(int? orderType, string startTime, string endTime);
        /// <summary>
        /// 省份列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("provinceList")]
        RemoteResponse<HttpRemote<List<RegionRespRO>>> ProvinceList();
        /// <summary>
        /// 城市列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("cityList")]
        RemoteResponse<HttpRemote<List<RegionRespRO>>> CityList(string provinceCode);
        /// <summary>
        /// 县城列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("countyList")]
        RemoteResponse<HttpRemote<List<RegionRespRO>>> CountyList(string cityCode);
        /// <summary>
        /// 验证开单次数次数,是否有权限
        /// </summary>
        /// <returns></returns>
        [PostMapping("checkOrderPower")]
        RemoteResponse<HttpRemote> CheckOrderPower();
        /// <summary>
        /// 验证会员体验期限
        /// </summary>
        /// <returns></returns>
        [PostMapping("checkMemberInfo")]
        RemoteResponse<HttpRemote<CheckMemberRespRO>> CheckMemberInfo();

        /// <summary>
        /// Sends the request object as a JSON body, unlike the plain-parameter calls above, and
        /// returns a list of DocUrlRespRO entries.
        /// </summary>
        [PostMapping("docUrlList",ContentType = ContentType.APPLICATION_JSON)]
        RemoteResponse<HttpRemote<List<DocUrlRespRO>>> DocUrlList(DocUrlReqRO reqRo);
    }
}
