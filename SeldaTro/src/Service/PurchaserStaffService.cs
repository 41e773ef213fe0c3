/*
 * Turns a purchaser account's staff operations (list, detail, add, edit, remove) into calls on
 * PurchaserStaffHttpService and converts each remote reply into a BizVo result. Every method runs
 * the same four checks in the same order. A null response becomes failure code 1500, a non-200
 * HTTP status becomes a generic server failure, a null body becomes an invalid-data failure, and a
 * business code other than 1000 becomes a failure carrying the server's own code and Mistake text.
 * Only when all four pass is Data mapped field by field into PurchaserStaffVo, or a bare success
 * returned. Passwords are encrypted with AESUtils before they are put into a request.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Utils;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// The class keeps no state beyond the HTTP service property, so its methods can be called in
    /// any order; that property is never assigned in this class and must be set through its inject
    /// attribute before any method runs, or the first call on it throws.
    /// </summary>
    [InjectService]
    public class PurchaserStaffService
    {
        /// <summary>
        /// 采购商员工模块
        /// </summary>
        [InjectProperty]
        public PurchaserStaffHttpService PurchaserStaffHttpService { get; set; }

        /// <summary>
        /// 获取员工列表,分页返回，每页20条
        /// </summary>
        /// <param name="keyword">可选，查询关键字: 用户名， 手机号， 员工名</param>
        /// <param name="pageIndex">可选, 当前页</param>
        /// <param name="pageSize">可选, 每页条数</param>
        /// <returns>返回采购商员工列表(包括角色信息)</returns>
        public BizVo<List<PurchaserStaffVo>> GetAllPage(string keyword, int pageIndex = 1, int pageSize = 20)
        {
            // pageIndex and pageSize are passed through unchanged, so the defaults 1 and 20 ask
            // for the first page of twenty; keyword is sent as given, including null.
            RemoteResponse<HttpRemote<List<PurchaserStaffRespRO>>> response = PurchaserStaffHttpService.List(keyword, pageIndex, pageSize);
            // A null response is treated as a network problem rather than a server one, which is
            // why only this case gets the fixed code 1500.
            if (response == null)
            {
                return BizVo.Failure<List<PurchaserStaffVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                // Only status 200 counts as success; any other status, even 201 or 204, ends here
                // without an explicit code.
                return BizVo.Failure<List<PurchaserStaffVo>>("服务器发生错了");
            }
            HttpRemote<List<PurchaserStaffRespRO>> httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<PurchaserStaffVo>>("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                // Business code 1000 means success; any other value is handed back as is, so a
                // reply with Code 2001 yields a failure with code 2001 and the server's Mistake
                // message.
                return BizVo.Failure<List<PurchaserStaffVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            // 把http映射转换为biz返回
            var items = new List<PurchaserStaffVo>();
            var respItems = httpRemote.Data;
            // A null or empty Data list is not an error: the loop is skipped and the method
            // succeeds with an empty list.
            if (respItems != null && respItems.Count > 0)
            {
                foreach (var item in respItems)
                {
                    // Each remote item becomes a new PurchaserStaffVo in the same order; only
                    // these eleven fields are copied, so Password and ConfrimPassword stay unset
                    // on listed items.
                    PurchaserStaffVo purchaserStaffVo = new PurchaserStaffVo();
                    purchaserStaffVo.Id = item.Id;
                    purchaserStaffVo.StaffName = item.StaffName;
                    purchaserStaffVo.StaffCode = item.StaffCode;
                    purchaserStaffVo.StaffPhone = item.StaffPhone;
                    purchaserStaffVo.Username = item.Username;
                    purchaserStaffVo.RoleId = item.RoleId;
                    purchaserStaffVo.RoleName = item.RoleName;
                    purchaserStaffVo.Status = item.Status;
                    purchaserStaffVo.Description = item.Description;
                    purchaserStaffVo.AddTime = item.AddTime;
                    purchaserStaffVo.LastUpdateTime = item.LastUpdateTime;
                    items.Add(purchaserStaffVo);
                }
            }

            // items is never null on success, even when the page holds no staff.
            return BizVo.Success(items);
        }

        /// <summary>
        /// 获取员工详情
        /// </summary>
        /// <param name="id">员工id</param>
        /// <returns>返回员工详情(包括角色信息)</returns>
        public BizVo<PurchaserStaffVo> GetStafferDetail(string id)
        {
            // id goes to View without any check here, so a null or empty id is left for the remote
            // side to answer.
            RemoteResponse<HttpRemote<PurchaserStaffRespRO>> response = PurchaserStaffHttpService.View(id);
            if (response == null)
            {
                return BizVo.Failure<PurchaserStaffVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                return BizVo.Failure<PurchaserStaffVo>("服务器发生错了");
            }
            HttpRemote<PurchaserStaffRespRO> httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<PurchaserStaffVo>("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<PurchaserStaffVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // Unlike the list call, a successful reply with no Data is a failure here, since a
            // single record has no empty form to return.
            if (httpRemote.Data == null)
            {
                return BizVo.Failure<PurchaserStaffVo>("服务器发生错了,原因：无效数据");
            }
            // 把http映射转换为biz返回
            var httpStaffer = httpRemote.Data;
            // Copies the same eleven fields as GetAllPage, so a change to the mapping has to be
            // made in both places.
            return BizVo.Success(new PurchaserStaffVo()
            {
                Id = httpStaffer.Id,
                StaffName = httpStaffer.StaffName,
                StaffCode = httpStaffer.StaffCode,
                StaffPhone = httpStaffer.StaffPhone,
                Username = httpStaffer.Username,
                RoleId = httpStaffer.RoleId,
                RoleName = httpStaffer.RoleName,
                Status = httpStaffer.Status,
                Description = httpStaffer.Description,
                AddTime = httpStaffer.AddTime,
                LastUpdateTime = httpStaffer.LastUpdateTime
            });
        }

        /// <summary>
        /// 添加员工
        /// </summary>
        /// <param name="purchaserStaffVo">员工请求模型</param>
        /// <returns>返回操作结果</returns>
        public BizVo AddStaffer(PurchaserStaffVo purchaserStaffVo)
        {
            //构建http请求
            PurchaserStaffAddReqRO purchaserStaffAddReqRO = new PurchaserStaffAddReqRO();
            // The Vo's Id and Username are not sent when adding.
            purchaserStaffAddReqRO.StaffName = purchaserStaffVo.StaffName;
            purchaserStaffAddReqRO.StaffCode = purchaserStaffVo.StaffCode;
            purchaserStaffAddReqRO.StaffPhone = purchaserStaffVo.StaffPhone;
            purchaserStaffAddReqRO.RoleId = purchaserStaffVo.RoleId;
            // Both password fields are always passed to EncodeAES, even when blank; no check here
            // that they match, so any such check is left to the server.
            purchaserStaffAddReqRO.Password = AESUtils.EncodeAES(purchaserStaffVo.Password);
            purchaserStaffAddReqRO.ConfirmPassword = AESUtils.EncodeAES(purchaserStaffVo.ConfrimPassword);
            purchaserStaffAddReqRO.Status = purchaserStaffVo.Status;
            purchaserStaffAddReqRO.Description = purchaserStaffVo.Description;
            //请求http
            RemoteResponse<HttpRemote> response = PurchaserStaffHttpService.AddStaff(purchaserStaffAddReqRO);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            // The reply body is read only for its code, so success carries no data back to the
            // caller.
            return BizVo.Success();
        }

        /// <summary>
        /// 编辑员工
        /// </summary>
        /// <param name="purchaserStaffVo">员工请求模型</param>
        /// <returns>返回操作结果</returns>
        public BizVo EditStaffer(PurchaserStaffVo purchaserStaffVo)
        {
            //构建http请求
            PurchaserStaffEditReqRO purchaserStaffEditReqRO = new PurchaserStaffEditReqRO();
            // Id picks the record to change; Username is not sent on edit either.
            purchaserStaffEditReqRO.Id = purchaserStaffVo.Id;
            purchaserStaffEditReqRO.StaffName = purchaserStaffVo.StaffName;
            purchaserStaffEditReqRO.StaffCode = purchaserStaffVo.StaffCode;
            purchaserStaffEditReqRO.StaffPhone = purchaserStaffVo.StaffPhone;
            purchaserStaffEditReqRO.RoleId = purchaserStaffVo.RoleId;
            purchaserStaffEditReqRO.Status = purchaserStaffVo.Status;
            purchaserStaffEditReqRO.Description = purchaserStaffVo.Description;
            // A blank password, including one of only spaces, leaves the field unset so no new
            // password is sent, unlike AddStaffer, which encrypts whatever it is given.
            if (!string.IsNullOrWhiteSpace(purchaserStaffVo.Password)) {
                purchaserStaffEditReqRO.Password = AESUtils.EncodeAES(purchaserStaffVo.Password); 
            }
            // The confirmation is tested on its own, so a request may carry one password field
            // without the other, e.g. Password "abc" with an empty ConfrimPassword sends only the
            // encrypted Password.
            if (!string.IsNullOrWhiteSpace(purchaserStaffVo.ConfrimPassword))
            {
                purchaserStaffEditReqRO.ConfirmPassword = AESUtils.EncodeAES(purchaserStaffVo.ConfrimPassword); 
            }
            //请求http
            RemoteResponse<HttpRemote> response = PurchaserStaffHttpService.EditStaff(purchaserStaffEditReqRO);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 删除员工
        /// </summary>
        /// <param name="id">员工id</param>
        /// <returns>返回操作结果</returns>
        public BizVo RemoveStaffer(string id)
        {
            // Removal runs the same four checks as the other calls and returns a bare success when
            // the code is 1000.
            RemoteResponse<HttpRemote> response = PurchaserStaffHttpService.DelStaff(id);
            if (response == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            //检查http是否成功
            if (response.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            HttpRemote httpRemote = response.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            //检查业务是否成功
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }


    }
}
