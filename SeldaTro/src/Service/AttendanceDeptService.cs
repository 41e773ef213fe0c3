/*
 * Wraps the remote department calls (paged list, short list, add, edit, delete and detail) so that
 * callers get BizVo results instead of raw HTTP responses. Each method calls the injected
 * AttendanceDeptHttpService once and then applies the same ordered checks: a null response, a
 * status other than 200, a null body, and finally a body Code other than 1000. Only when every
 * check passes does a method map the response records into DeptVo objects or return a bare
 * success. The injected property must be set before any method runs, since every method uses it
 * directly.
 */
#region

using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;

#endregion

namespace SeldaTro.Service
{
    /// <summary>
    /// 部门服务
    /// </summary>
    [InjectService]
    public class AttendanceDeptService
    {
        /// <summary>
        /// 服务器请求服务
        /// </summary>
        [InjectProperty]
        public AttendanceDeptHttpService AttendanceDeptHttpService { get; set; }

        /// <summary>
		/// 分页查询部门列表
		/// </summary>
		/// <param name="keyword">关键词</param>
		/// <param name="pageIndex">页码</param>
		/// <param name="pageSize">页数</param>
        public BizVo<List<DeptVo>> GetAllByPage(string keyword, int pageIndex = 1, int pageSize = 30)
        {
            //远程请求
            var remoteResponse = AttendanceDeptHttpService.List(keyword, pageIndex, pageSize);
            #region 请求出错
            // A null response is reported as a network problem with code 1500, which keeps it
            // apart from the server-side failures below.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<DeptVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Only exactly 200 counts as success here, so a 201 or 204 also returns the generic
            // server error.
            if (remoteResponse.StatusCode != 200)
            {//出现错误
                return BizVo.Failure<List<DeptVo>>("服务器发生错了");

            }
            var remoteData = remoteResponse.Body;
            // A 200 reply with an empty body cannot be checked further, so it is reported as
            // invalid data.
            if (remoteData == null)
            {
                return BizVo.Failure<List<DeptVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the remote success code; any other Code is passed through together with the
            // server's Mistake text, so the caller sees the server's own reason.
            if (remoteData.Code != 1000)
            {
                return BizVo.Failure<List<DeptVo>>(remoteData.Code, remoteData.Mistake);

            }
            #endregion

            // The returned list is never null: a null or empty Data still gives a success with an
            // empty list.
            var deptVoList = new List<DeptVo>();
            var deptRespList = remoteData.Data;
            if (deptRespList != null && deptRespList.Count > 0)
            {
                foreach (var respData in deptRespList)
                {
                    // Remark is not copied in this mapping, so it stays at its default for list
                    // items.
                    deptVoList.Add(new DeptVo()
                    {
                        Id = respData.Id,
                        Name = respData.Name,
                        StaffCount = respData.StaffCount,
                        Status = respData.Status,
                        AllTimeSalary = respData.AllTimeSalary,
                        EarlyTimeSalary = respData.EarlyTimeSalary,
                        PartTimeSalary = respData.PartTimeSalary,
                        AddTime = respData.AddTime,
                        LastUpdateTime = respData.LastUpdateTime,

                    });
                }
            }
            // Reached only after all four checks pass, so the page is wrapped as a success even
            // when it holds no departments.
            return BizVo.Success(deptVoList);

        }
        /// <summary>
        /// 查询部门简要列表
        /// </summary>
        /// <param name="keyword">关键词</param>
        public BizVo<List<DeptVo>> GetSimpleList(string keyword)
        {
            //远程请求
            var remoteResponse = AttendanceDeptHttpService.SimpleList(keyword);
            #region 请求出错
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<DeptVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {//出现错误
                return BizVo.Failure<List<DeptVo>>("服务器发生错了");

            }
            var remoteData = remoteResponse.Body;
            if (remoteData == null)
            {
                return BizVo.Failure<List<DeptVo>>("服务器发生错了,原因：无效数据");
            }
            // Same pass-through of the remote Code and Mistake as in the paged list.
            if (remoteData.Code != 1000)
            {
                return BizVo.Failure<List<DeptVo>>(remoteData.Code, remoteData.Mistake);

            }
            #endregion

            // As in the paged list, a null or empty Data gives a successful empty list rather than
            // a failure.
            var deptVoList = new List<DeptVo>();
            var deptRespList = remoteData.Data;
            if (deptRespList != null && deptRespList.Count > 0)
            {
                foreach (var respData in deptRespList)
                {
                    // Only Id and Name are copied, and every other DeptVo field keeps its default.
                    deptVoList.Add(new DeptVo()
                    {
                        Id = respData.Id,
                        Name = respData.Name,
                    });
                }
            }
            return BizVo.Success(deptVoList);

        }

        /// <summary>
        /// 添加部门
        /// </summary>
        public BizVo Add(DeptVo deptVo)
        {
            #region 参数校验
            // The name is checked locally before any remote call, so blank or whitespace-only
            // names never reach the server; deptVo itself must not be null, because its Name is
            // read directly.
            if (string.IsNullOrWhiteSpace(deptVo.Name))
            {
                return BizVo.Failure("部门名称不能为空");
            }
            #endregion
            //请求数据
            var reqData = new DeptAddReqRO()
            {
                Name = deptVo.Name,
                Remark = deptVo.Remark,
                AllTimeSalary = deptVo.AllTimeSalary ?? 0,
                EarlyTimeSalary = deptVo.EarlyTimeSalary ?? 0,
                PartTimeSalary = deptVo.PartTimeSalary ?? 0,
                Status = deptVo.Status ?? 0
            };

            //远程请求
            var remoteResponse = AttendanceDeptHttpService.Add(reqData);
            #region 请求出错
            // The request built above replaces each null salary and a null Status with 0; for
            // example, a DeptVo with only Name set and AllTimeSalary 3000 is sent with
            // EarlyTimeSalary 0, PartTimeSalary 0 and Status 0.
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {//出现错误
                return BizVo.Failure("服务器发生错了");

            }
            var remoteData = remoteResponse.Body;
            if (remoteData == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (remoteData.Code != 1000)
            {
                return BizVo.Failure(remoteData.Code, remoteData.Mistake);

            }
            #endregion
            // Success carries no payload, so no ID for the new department comes back from this
            // method.
            return BizVo.Success();

        }
        /// <summary>
        /// 编辑部门
        /// </summary>
        public BizVo Edit(DeptVo deptVo)
        {
            #region 参数校验
            // Id is checked before Name, so when both are blank the caller only sees the Id
            // message.
            if (string.IsNullOrWhiteSpace(deptVo.Id))
            {
                return BizVo.Failure("部门ID不能为空");
            }
            if (string.IsNullOrWhiteSpace(deptVo.Name))
            {
                return BizVo.Failure("部门名称不能为空");
            }
            #endregion
            //请求数据
            var reqData = new DeptEditReqRO()
            {
                Id = deptVo.Id,
                Name = deptVo.Name,
                Remark = deptVo.Remark,
                AllTimeSalary = deptVo.AllTimeSalary ?? 0,
                EarlyTimeSalary = deptVo.EarlyTimeSalary ?? 0,
                PartTimeSalary = deptVo.PartTimeSalary ?? 0,
                Status = deptVo.Status ?? 0
            };

            //远程请求
            var remoteResponse = AttendanceDeptHttpService.Edit(reqData);
            #region 请求出错
            // The edit request uses the same 0 defaults for null salaries and Status as Add, so
            // clearing a salary in the form sends 0 for it.
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {//出现错误
                return BizVo.Failure("服务器发生错了");

            }
            var remoteData = remoteResponse.Body;
            if (remoteData == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (remoteData.Code != 1000)
            {
                return BizVo.Failure(remoteData.Code, remoteData.Mistake);

            }
            #endregion
            return BizVo.Success();
        }
        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="id">部门ID</param>
        public BizVo Remove(string id)
        {
            //远程请求
            var remoteResponse = AttendanceDeptHttpService.Del(id);
            #region 请求出错
            // Remove does no local check on id, so any value, including null or blank, is passed
            // to Del, and the server's answer alone decides the result.
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {//出现错误
                return BizVo.Failure("服务器发生错了");

            }
            var remoteData = remoteResponse.Body;
            if (remoteData == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (remoteData.Code != 1000)
            {
                return BizVo.Failure(remoteData.Code, remoteData.Mistake);

            }
            #endregion
            // Like Add and Edit, success here carries no data.
            return BizVo.Success();
        }

        /// <summary>
        /// 部门详情
        /// </summary>
        /// <param name="deptId">部门ID</param>
        public BizVo<DeptVo> GetDeptDetail(string deptId)
        {
            //远程请求
            var remoteResponse = AttendanceDeptHttpService.View(deptId);
            #region 请求出错
            if (remoteResponse == null)
            {
                return BizVo.Failure<DeptVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {//出现错误
                return BizVo.Failure<DeptVo>("服务器发生错了");

            }
            var remoteData = remoteResponse.Body;
            if (remoteData == null)
            {
                return BizVo.Failure<DeptVo>("服务器发生错了,原因：无效数据");
            }
            if (remoteData.Code != 1000)
            {
                return BizVo.Failure<DeptVo>(remoteData.Code, remoteData.Mistake);

            }
            // Detail adds a fifth check: a missing Data object is treated as invalid data even
            // when Code is 1000, because a single department is required.
            if (remoteData.Data == null)
            {
                return BizVo.Failure<DeptVo>("服务器发生错了,原因：无效数据");
            }
            #endregion
            var respData = remoteData.Data;
            // This is the only mapping in the class that copies Remark, so callers needing the
            // remark must use the detail call.
            return BizVo.Success<DeptVo>(new DeptVo()
            {
                Id = respData.Id,
                Name = respData.Name,
                StaffCount = respData.StaffCount,
                Status = respData.Status,
                AllTimeSalary = respData.AllTimeSalary,
                EarlyTimeSalary = respData.EarlyTimeSalary,
                PartTimeSalary = respData.PartTimeSalary,
                Remark = respData.Remark,
                AddTime = respData.AddTime,
                LastUpdateTime = respData.LastUpdateTime
            });

        }





    }
}
