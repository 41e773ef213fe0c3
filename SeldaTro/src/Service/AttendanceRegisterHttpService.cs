using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
namespace SeldaTro.Service
{
    /// <summary>
    /// 登记http服务
    /// </summary>
    [InjectRemote]
    [HttpMapping("Applet/Register")]
    public interface AttendanceRegisterHttpService
    {
        /// <summary>
        /// 首页
        /// </summary>
        /// <returns></returns>
        [PostMapping("home")]
        RemoteResponse<HttpRemote<HomeRegisterRespRO>> Home();
        /// <summary>
        /// 扫描员工
        /// </summary>
        /// <returns></returns>
        [PostMapping("scan")]
        RemoteResponse<HttpRemote<List<AttendScanRespRO>>> Scan(string scanTime);
        /// <summary>
        /// 员工统计-月统计列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("staStaffMonthList")]
        RemoteResponse<HttpRemote<List<StaffAttendStaMonthRespRO>>> StaStaffMonthList(string scanMonth, string keyword);
        /// <summary>
        /// 员工统计-年统计列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("staStaffYearList")]
        RemoteResponse<HttpRemote<List<StaffAttendStaYearRespRO>>> StaStaffYearList(int scanYear,string keyword);
        /// <summary>
        /// 员工工资-月统计列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("salaryByMonthList")]
        RemoteResponse<HttpRemote<List<StaffSalaryRespRO>>> SalaryByMonthList(string scanMonth, string keyword);
        /// <summary>
        /// 员工工资-年统计列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("salaryByYearList")]
        RemoteResponse<HttpRemote<List<StaffSalaryRespRO>>> SalaryByYearList(int scanYear,string keyword);
        /// <summary>
        /// 登记记录
        /// </summary>
        /// <returns></returns>
        [PostMapping("registerList")]
        RemoteResponse<HttpRemote<List<AttendRegisterRespRO>>> RegisterList(string regTime, string staffId, string keyword, int pageIndex, int pageSize);
        /// <summary>
        /// 可登记员工列表
        /// </summary>
        /// <returns></returns>
        [PostMapping("registerStaffList")]
        RemoteResponse<HttpRemote<List<AttendRegisterStaffRespRO>>> RegisterStaffList(string regTime,string keyword,int pageIndex,int pageSize);
        /// <summary>
        /// 登记员工
        /// </summary>
        /// <returns></returns>
        [PostMapping("registerStaff")]
        RemoteResponse<HttpRemote> RegisterStaff(string regTime,string staffId,int salaryType);
        /// <summary>
        /// 批量登记员工
        /// </summary>
        /// <returns></returns>
        [PostMapping("registerStaffBatch")]
        RemoteResponse<HttpRemote> RegisterStaffBatch(string regTime,string staffIds,int salaryType);

    }
}
