/*
 * Exercises the attendance services for departments, staff, daily registration and salary-slip
 * printing. Each test signs in on the shared fixture first, then calls the static GBiz service
 * entry points and checks either the result's Flag on success or its Mistake text on rejected
 * input. Lists are read back after every write; in the shown cases the record added second comes
 * back ahead of the one added first. AddDept is the shared setup that creates a department and
 * returns its id by looking it up by name.
 */
using System.Linq;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 考勤：部门页、员工页、考勤登记页与工资页调用的服务
    /// </summary>
    [Collection("Server")]
    public class AttendanceTests
    {
        /// <summary>
        /// Fixture shared by the xUnit "Server" collection, injected through the constructor; tests
        /// in one collection do not run in parallel, so each test can rely on its own sign-in.
        /// </summary>
        private readonly ServerFixture _fixture;

        public AttendanceTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void DepartmentsAreAddedListedEditedAndDeleted()
        {
            _fixture.SignIn();
            var depts = GBiz.AttendanceDeptService;
            // An empty name is rejected with the message in Mistake instead of a success Flag.
            Assert.Equal("部门名称不能为空", depts.Add(new DeptVo { Name = "" }).Mistake);
            Assert.True(depts.Add(new DeptVo { Name = "分拣部", AllTimeSalary = 150, PartTimeSalary = 80, EarlyTimeSalary = 40, Status = 1 }).Flag);
            Assert.True(depts.Add(new DeptVo { Name = "包装部", AllTimeSalary = 120, Status = 1 }).Flag);
            // The exact two-name assertion relies on no other departments existing at this point.
            var list = depts.GetAllByPage(null).Data;
            Assert.Equal(new[] { "包装部", "分拣部" }, list.Select(d => d.Name));
            Assert.Equal(2, depts.GetSimpleList(null).Data.Count);

            // By the order checked above, list[1] is the first department added, the only one
            // given a part-time salary of 80.
            var dept = depts.GetDeptDetail(list[1].Id).Data;
            Assert.Equal(80, dept.PartTimeSalary);
            dept.Name = "分拣一部";
            Assert.True(depts.Edit(dept).Flag);
            Assert.Equal("分拣一部", depts.GetDeptDetail(dept.Id).Data.Name);

            // After removal only the second department is left, so the paged list must hold
            // exactly one row.
            Assert.True(depts.Remove(dept.Id).Flag);
            Assert.Equal("包装部", depts.GetAllByPage(null).Data.Single().Name);
        }

        [Fact]
        public void StaffAreAddedEditedAndDeleted()
        {
            _fixture.SignIn();
            var deptId = AddDept("冷库");
            var staff = GBiz.AttendanceStaffService;
            // A name of only a space is rejected too, so the check does not accept blank text.
            Assert.Equal("员工名称不能为空", staff.Add(new StaffVo { Name = " ", DeptId = deptId }).Mistake);
            Assert.True(staff.Add(new StaffVo { Name = "王五", Phone = "13900000001", Gender = 1, DeptId = deptId, Status = 1 }).Flag);
            Assert.True(staff.Add(new StaffVo { Name = "赵六", Phone = "13900000002", Gender = 2, DeptId = deptId, Status = 1 }).Flag);
            Assert.Equal(2, staff.GetAllByPage(null).Data.Count);
            var ofDept = staff.GetAllByDeptId(deptId).Data;
            Assert.Equal(new[] { "赵六", "王五" }, ofDept.Select(s => s.Name));

            // ofDept[1] is the first staff member added, by the order asserted just above.
            var wang = staff.GetStaffDetail(ofDept[1].Id).Data;
            wang.Address = "二号仓";
            Assert.True(staff.Edit(wang).Flag);
            Assert.Equal("二号仓", staff.GetStaffDetail(wang.Id).Data.Address);
            // Edit refuses a record without an Id even though its name is valid.
            Assert.Equal("员工ID不能为空", staff.Edit(new StaffVo { Name = "王五" }).Mistake);

            Assert.True(staff.Remove(wang.Id).Flag);
            // The string argument filters by name, and only the remaining staff member matches it.
            Assert.Equal("赵六", staff.GetAllByPage("赵").Data.Single().Name);
        }

        [Fact]
        public void StaffAreRegisteredOneByOneAndInABatch()
        {
            _fixture.SignIn();
            var deptId = AddDept("装车");
            var staff = GBiz.AttendanceStaffService;
            Assert.True(staff.Add(new StaffVo { Name = "孙七", DeptId = deptId, Status = 1 }).Flag);
            Assert.True(staff.Add(new StaffVo { Name = "周八", DeptId = deptId, Status = 1 }).Flag);
            var ids = staff.GetAllByDeptId(deptId).Data.Select(s => s.Id).ToList();
            var register = GBiz.AttendanceRegisterService;

            // Registers one staff member for one day with salary type 1.
            Assert.True(register.RegisterStaff("2024-05-06", ids[0], 1).Flag);
            // The batch call takes the staff ids joined with commas and registers all of them for
            // the next day with type 2.
            Assert.True(register.RegisterStaffBatch("2024-05-07", string.Join(",", ids), 2).Flag);
            // Filtered by the first staff id, the list holds that person's records from both
            // calls, so Contains is used to find the type 1 day.
            var records = register.GetRegisterList(null, ids[0], null).Data;
            Assert.Contains(records, r => r.RegTime == "2024-05-06" && r.SalaryType == 1);
        }

        [Fact]
        public void SalarySlipNeedsAPrinter()
        {
            _fixture.SignIn();
            // A printer driver with no printer name makes Print fail with the choose-a-printer
            // message.
            GBiz.PurchaserConfigService.SavePrinter(new PurchaserConfigPrinterVo { PrinterDriver = "SmallPrinter" });
            var printed = GBiz.AttendanceRegisterService.Print(new StaffSalaryPrintVo { StaffName = "孙七", ActualSalary = 300 });
            Assert.Equal("请在“设置”-“打印设置”中选择打印机。", printed.Mistake);
        }

        /// <summary>
        /// Adds a department with a flat full-time salary and reads its id back with GetSimpleList
        /// filtered by the name; if several departments share that name, First takes whichever the
        /// service lists first.
        /// </summary>
        private static string AddDept(string name)
        {
            Assert.True(GBiz.AttendanceDeptService.Add(new DeptVo { Name = name, AllTimeSalary = 100, Status = 1 }).Flag);
            return GBiz.AttendanceDeptService.GetSimpleList(name).Data.First().Id;
        }
    }
}
