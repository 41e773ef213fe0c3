/*
 * Holds one attendance record and matches AttendVo property for property: the recording user,
 * department and staff, registration time, salary amount and type, and creation and update times
 * as strings.
 */
namespace SeldaTro.Model.Remote.RBO
{
    public class AttendRespRO
    {
        public string Id { get; set; }

        public string UserId { get; set; }

        public string UserName { get; set; }

        public string DeptId { get; set; }

        public string DeptName { get; set; }

        public string StaffId { get; set; }

        public string StaffName { get; set; }

        public string RegTime { get; set; }

        public decimal? SalaryPrice { get; set; }

        public int? SalaryType { get; set; }

        public string CreateTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
