/*
 * Holds a stock settings page's choices as bindable properties: a mode number, a preset
 * recent-time code, and an optional custom start and end time. Each setter stores the value and
 * then raises a change notification under the property's name. The constructor fills the preset
 * list with codes 1 to 8 and their labels.
 */
using System;
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    public class SettingStockViewModel: PropertyChangedBase
    {
        /// <summary>
        /// The list is created when the field is initialized so the constructor can add to it.
        /// Replacing the whole list through the setter raises a notification.
        /// </summary>
        private ObservableCollection<KeyPairViewModel> _nearTimeTypeList = new ObservableCollection<KeyPairViewModel>();
        /// <summary>
        /// 最近时间类型集合
        /// </summary>
        public ObservableCollection<KeyPairViewModel> NearTimeTypeList
        {
            get { return _nearTimeTypeList; }
            set { _nearTimeTypeList = value; this.NotifyPropertyChanged("NearTimeTypeList"); }
        }

        private int _modeType;
        public int ModeType
        {
            get { return _modeType; }
            set { _modeType = value; this.NotifyPropertyChanged("ModeType"); }
        }

        /// <summary>
        /// Meant to hold one of the keys in NearTimeTypeList, but nothing here checks that.
        /// </summary>
        private int nearTimeType;
        /// <summary>
        /// 最近时间类型 1今天 2最近一天 3最近一周 4最近一月 5最近半年 6最近一年 7最近两年 8最近三年
        /// </summary>
        public int NearTimeType
        {
            get { return nearTimeType; }
            set { nearTimeType = value; this.NotifyPropertyChanged("NearTimeType"); }
        }

        /// <summary>
        /// Null means no custom start is set, and no order against ConfigEndTime is enforced here.
        /// </summary>
        private DateTime? configStartTime;
        /// <summary>
        /// 自定义时间开始时间
        /// </summary>
        public DateTime? ConfigStartTime
        {
            get { return configStartTime; }
            set { configStartTime = value; this.NotifyPropertyChanged("ConfigStartTime"); }
        }

        private DateTime? configEndTime;
        /// <summary>
        /// 自定义时间结束时间
        /// </summary>
        public DateTime? ConfigEndTime
        {
            get { return configEndTime; }
            set { configEndTime = value; this.NotifyPropertyChanged("ConfigEndTime"); }
        }

        public SettingStockViewModel()
        {
            // Keys run from 1 to 8 in the order they are added, so a bound list shows the presets
            // in this order.
            this.NearTimeTypeList.Add(new KeyPairViewModel(1, "今天"));
            this.NearTimeTypeList.Add(new KeyPairViewModel(2, "最近一天"));
            this.NearTimeTypeList.Add(new KeyPairViewModel(3, "最近一周"));
            this.NearTimeTypeList.Add(new KeyPairViewModel(4, "最近一月"));
            this.NearTimeTypeList.Add(new KeyPairViewModel(5, "最近半年"));
            this.NearTimeTypeList.Add(new KeyPairViewModel(6, "最近一年"));
            this.NearTimeTypeList.Add(new KeyPairViewModel(7, "最近两年"));
            this.NearTimeTypeList.Add(new KeyPairViewModel(8, "最近三年"));
        }
    }
}
