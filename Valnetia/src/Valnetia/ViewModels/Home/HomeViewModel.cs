namespace Valnetia.ViewModels.Home
{
    /// <summary>
    /// 首页视图模型
    /// </summary>
    public class HomeViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 今日收购概况
        /// </summary>
        public HomeHeaderViewModel ToDayHomeHeader { get; } = new HomeHeaderViewModel();

        /// <summary>
        /// 昨日收购概况
        /// </summary>
        public HomeHeaderViewModel YesterdayHomeHeader { get; } = new HomeHeaderViewModel();

        /// <summary>
        /// 考勤概况
        /// </summary>
        public AttendancePartsViewModel AttendanceParts { get; } = new AttendancePartsViewModel();

        /// <summary>
        /// 提醒
        /// </summary>
        public RemindPartsViewModel RemindParts { get; } = new RemindPartsViewModel();
    }
}
