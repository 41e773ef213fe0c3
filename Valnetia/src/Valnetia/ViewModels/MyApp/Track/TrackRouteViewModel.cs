/*
 * One step of a trace route, which produces its display text by substituting placeholders in
 * DocName with values from TranslationDocTexts. DocText has no field and is recomputed on every
 * read. For that reason the DocName and TranslationDocTexts setters also raise a notification for
 * DocText.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valnetia.ViewModels.MyApp.Track
{
    /// <summary>
    /// 追溯路线（一个环节）视图模型
    /// </summary>
    public class TrackRouteViewModel : PropertyChangedBase
    {
        private long _id;
        /// <summary>路线ID</summary>
        public long Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }

        private string _docName;
        /// <summary>环节文字</summary>
        public string DocName { get { return _docName; } set { _docName = value; NotifyPropertyChanged("DocName"); NotifyPropertyChanged("DocText"); } }

        private DateTime? _trackTime;
        /// <summary>环节时间</summary>
        public DateTime? TrackTime { get { return _trackTime; } set { _trackTime = value; NotifyPropertyChanged("TrackTime"); } }

        private int _sequence;
        /// <summary>顺序</summary>
        public int Sequence { get { return _sequence; } set { _sequence = value; NotifyPropertyChanged("Sequence"); } }

        /// <summary>
        /// FirstIndex and LastIndex are set from outside. Nothing here derives them from Sequence.
        /// </summary>
        private bool _firstIndex;
        /// <summary>是否第一个环节</summary>
        public bool FirstIndex { get { return _firstIndex; } set { _firstIndex = value; NotifyPropertyChanged("FirstIndex"); } }

        private bool _lastIndex;
        /// <summary>是否最后一个环节</summary>
        public bool LastIndex { get { return _lastIndex; } set { _lastIndex = value; NotifyPropertyChanged("LastIndex"); } }

        private Dictionary<string, string> _translationDocTexts;
        /// <summary>环节文字中要替换的占位（#省市县镇、#公司名称）</summary>
        public Dictionary<string, string> TranslationDocTexts { get { return _translationDocTexts; } set { _translationDocTexts = value; NotifyPropertyChanged("TranslationDocTexts"); NotifyPropertyChanged("DocText"); } }

        /// <summary>替换占位后的环节文字</summary>
        public string DocText
        {
            // Returns DocName unchanged when either DocName or the dictionary is null. Otherwise
            // each key is replaced in turn: DocName "from #A" with {"#A": "X"} gives "from X".
            // Replacements follow the dictionary's enumeration order, so text inserted by one
            // value can be replaced again by a later key. An empty key makes string.Replace throw.
            get { return TranslationDocTexts == null || DocName == null ? DocName : TranslationDocTexts.Aggregate(DocName, (text, pair) => text.Replace(pair.Key, pair.Value)); }
        }
    }
}
