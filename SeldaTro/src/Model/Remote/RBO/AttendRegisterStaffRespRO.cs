/*
 * Same fields as AttendRegisterRespRO minus RegTimeWeek, UserId, UserName and CreateTime, and it
 * matches AttendRegisterStaffVo property for property.
 */
namespace SeldaTro.Model.Remote.RBO
{
    public class AttendRegisterStaffRespRO
    {
        public string Id { get; set; }

        public string DeptId { get; set; }

        public string DeptName { get; set; }

        public string StaffId { get; set; }

        public string StaffName { get; set; }

        public string RegTime { get; set; }

        /// <summary>
        /// SalaryPrice, SalaryType and Gender are nullable, so a missing value stays null.
        /// </summary>
        public decimal? SalaryPrice { get; set; }

        public int? SalaryType { get; set; }

        public string Phone { get; set; }

        public int? Gender { get; set; }

        public string Address { get; set; }
    }
}
