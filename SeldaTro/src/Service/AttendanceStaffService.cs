/*
 * Wraps a remote staff HTTP client so that callers get business-level BizVo results. Each public
 * method calls one AttendanceStaffHttpService operation and then checks the reply in a fixed
 * order: null response, non-OK HTTP status, null body, then a body code other than 1000. The first
 * problem found becomes a BizVo failure. Only when all checks pass are remote records copied field
 * by field into StaffVo objects; write operations instead return a plain success. Beyond the
 * injected HTTP service, the class keeps no state between calls.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// Marked with the SDK's InjectService attribute; nothing in this class assigns the property
    /// below, so it depends on the injection framework to fill it.
    /// </summary>
    [InjectService]
    public class AttendanceStaffService
    {
        /// <summary>
        /// Every method dereferences this without a null check, so if it is unset the first call
        /// throws NullReferenceException.
        /// </summary>
        [InjectProperty]
        public AttendanceStaffHttpService AttendanceStaffHttpService { get; set; }

        /// <summary>
        /// 通过部门ID查询员工列表
        /// </summary>
        public BizVo<List<StaffVo>> GetAllByDeptId(string deptId)
        {
            // A null response is reported with code 1500 and a network message. The server-error
            // failures below are built without an explicit code.
            var resp = AttendanceStaffHttpService.ListByDeptId(deptId);
            if (resp == null)
            {
                return BizVo.Failure<List<StaffVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Any status other than 200 counts as a server error, including other 2xx codes such
            // as 204.
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<StaffVo>>("服务器发生错了");
            }
            var httpRemote = resp.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StaffVo>>("服务器发生错了,原因：无效数据");
            }
            // Only body code 1000 continues. Here just the server's Mistake text is forwarded,
            // whereas the other methods also pass the server's Code.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StaffVo>>(httpRemote.Mistake);
            }
            // A null Data list and an empty Data list both yield a successful empty list rather
            // than a failure.
            var aswStaffs = new List<StaffVo>();
            var staffs = httpRemote.Data;
            if (staffs != null && staffs.Count > 0)
            {
                foreach (var item in staffs)
                {
                    // This mapping copies ten fields; Remark and RegisterCount keep their StaffVo
                    // defaults.
                    var staff = new StaffVo();
                    staff.Id = item.Id;
                    staff.Name = item.Name;
                    staff.Phone = item.Phone;
                    staff.Status = item.Status;
                    staff.DeptId = item.DeptId;
                    staff.DeptName = item.DeptName;
                    staff.Gender = item.Gender;
                    staff.Address = item.Address;
                    staff.AddTime = item.AddTime;
                    staff.LastUpdateTime = item.LastUpdateTime;
                    aswStaffs.Add(staff);
                }
            }
            return BizVo.Success(aswStaffs);
        }

        /// <summary>
        /// 查询员工列表
        /// </summary>
        public BizVo<List<StaffVo>> GetAllByPage(string keyword, int pageIndex = 1, int pageSize = 30)
        {
            // Paging values pass through unchecked. With the defaults, a call with only a keyword
            // asks for page 1 with 30 rows, and zero or negative values reach the server as given.
            var resp = AttendanceStaffHttpService.List(keyword, pageIndex, pageSize);
            if (resp == null)
            {
                return BizVo.Failure<List<StaffVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<StaffVo>>("服务器发生错了");
            }
            var httpRemote = resp.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<StaffVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<StaffVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            var aswStaffs = new List<StaffVo>();
            var staffs = httpRemote.Data;
            if (staffs != null && staffs.Count > 0)
            {
                foreach (var item in staffs)
                {
                    var staff = new StaffVo();
                    staff.Id = item.Id;
                    staff.Name = item.Name;
                    staff.Phone = item.Phone;
                    staff.Status = item.Status;
                    staff.DeptId = item.DeptId;
                    staff.DeptName = item.DeptName;
                    staff.Gender = item.Gender;
                    staff.Address = item.Address;
                    staff.AddTime = item.AddTime;
                    staff.LastUpdateTime = item.LastUpdateTime;
                    // RegisterCount is mapped here, unlike in the department query above.
                    staff.RegisterCount = item.RegisterCount;
                    aswStaffs.Add(staff);
                }
            }
            return BizVo.Success(aswStaffs);
        }

        /// <summary>
        /// 增加员工
        /// </summary>
        public BizVo Add(Model.Vo.StaffVo staffVo)
        {
            // Name is the only field checked before sending, and a whitespace-only name such as "
            // " is rejected. A null staffVo throws here instead of returning a failure.
            if (string.IsNullOrWhiteSpace(staffVo.Name))
            {
                return BizVo.Failure("员工名称不能为空");
            }
            var staffAddRo = new StaffAddReqRO();
            staffAddRo.Name = staffVo.Name;
            staffAddRo.Remark = staffVo.Remark;
            staffAddRo.Phone = staffVo.Phone;
            staffAddRo.DeptId = staffVo.DeptId;
            // Unset nullable fields get defaults: a null Gender is sent as 1 and a null Status as
            // 0, while a caller's Gender of 2 is sent unchanged.
            staffAddRo.Gender = staffVo.Gender ?? 1;
            staffAddRo.Address = staffVo.Address;
            staffAddRo.Status = staffVo.Status ?? 0;
            var resp = AttendanceStaffHttpService.Add(staffAddRo);
            if (resp == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = resp.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            // The success carries no data, so the server-side record for the new staff member is
            // not returned to the caller.
            return BizVo.Success();
        }

        /// <summary>
        /// 修改员工
        /// </summary>
        public BizVo Edit(StaffVo staffVo)
        {
            // Id is checked before Name, so a request missing both reports only the Id error.
            if (string.IsNullOrWhiteSpace(staffVo.Id))
            {
                return BizVo.Failure("员工ID不能为空");
            }
            if (string.IsNullOrWhiteSpace(staffVo.Name))
            {
                return BizVo.Failure("员工名称不能为空");
            }
            StaffEditReqRO staffEditRo = new StaffEditReqRO();
            staffEditRo.Id = staffVo.Id;
            staffEditRo.Name = staffVo.Name;
            staffEditRo.Remark = staffVo.Remark;
            staffEditRo.Phone = staffVo.Phone;
            staffEditRo.DeptId = staffVo.DeptId;
            // Same defaults as Add: a null Gender becomes 1 and a null Status becomes 0, so an
            // edit that leaves these unset overwrites them with those values.
            staffEditRo.Gender = staffVo.Gender ?? 1;
            staffEditRo.Address = staffVo.Address;
            staffEditRo.Status = staffVo.Status ?? 0;
            var resp = AttendanceStaffHttpService.Edit(staffEditRo);
            if (resp == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = resp.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 删除员工
        /// </summary>
        public BizVo Remove(string id)
        {
            // The id is not checked here; a null or blank id is passed to the HTTP service, and
            // any problem shows up only through the reply checks below.
            var resp = AttendanceStaffHttpService.Del(id);
            if (resp == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = resp.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 根据员工ID 查询员工详情
        /// </summary>
        public BizVo<StaffVo> GetStaffDetail(string staffId)
        {
            var resp = AttendanceStaffHttpService.View(staffId);
            if (resp == null)
            {
                return BizVo.Failure<StaffVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<StaffVo>("服务器发生错了");
            }
            var httpRemote = resp.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<StaffVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<StaffVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // Unlike the list methods, a missing Data object is a failure, because there is no
            // empty value to return for a single record.
            if(httpRemote.Data == null)
            {
                return BizVo.Failure<StaffVo>("服务器发生错了,原因：无效数据");
            }
            var staff = httpRemote.Data;
            // Remark is copied here, unlike in the list mappings; RegisterCount is not copied.
            return BizVo.Success(new StaffVo()
            {
                Id = staff.Id,
                Name = staff.Name,
                Phone = staff.Phone,
                Status = staff.Status,
                DeptId = staff.DeptId,
                DeptName = staff.DeptName,
                Gender = staff.Gender,
                Address = staff.Address,
                AddTime = staff.AddTime,
                Remark = staff.Remark,
                LastUpdateTime = staff.LastUpdateTime
            });
        }

    }
}
