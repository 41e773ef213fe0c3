/*
 * One preset route text, made of an int id and its wording, offered as ready-made text when
 * building a trace route.
 */
namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 追溯路线预设文字视图模型
    /// </summary>
    public class TrackRouteTextViewModel : PropertyChangedBase
    {
        private int _id;
        /// <summary>编号</summary>
        public int Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _docText;
        /// <summary>文字</summary>
        public string DocText { get { return _docText; } set { _docText = value; NotifyPropertyChanged("DocText"); } }
    }
}
