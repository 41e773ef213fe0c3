/*
 * Holds five pairs of default-data settings (products, unit prices, payers, payees and shippers),
 * each as a list of DataValueViewModel entries beside a string ID for the chosen entry. Every
 * setter stores the value and then calls NotifyPropertyChanged from PropertyChangedBase, passing
 * the property's own name as a literal string. A list and its ID are independent: nothing here
 * checks that an ID matches an entry in its list, or clears an ID when its list is replaced.
 */
using System.Collections.ObjectModel;

namespace Valnetia.ViewModels.Setting
{
    /// <summary>
    /// 后台默认数据配置ViewModel 2017/8/23
    /// </summary>
    public class SettingDefaultDataViewModel : PropertyChangedBase
    {
        #region 默认数据配置
        /// <summary>
        /// Each backing list starts as an empty collection, so the getters return a non-null list
        /// until a setter assigns null. Items added to or removed from a list change that
        /// collection in place and never pass through the setter.
        /// </summary>
        private ObservableCollection<DataValueViewModel> _defaultProductConfigList = new ObservableCollection<DataValueViewModel>();
        private ObservableCollection<DataValueViewModel> _defaultUnitPriceConfigList = new ObservableCollection<DataValueViewModel>();
        private ObservableCollection<DataValueViewModel> _defaultPayConfigList = new ObservableCollection<DataValueViewModel>();
        private ObservableCollection<DataValueViewModel> _defaultPayeeConfigList = new ObservableCollection<DataValueViewModel>();
        private ObservableCollection<DataValueViewModel> _defaultShipperConfigList = new ObservableCollection<DataValueViewModel>();
       

        /// <summary>
        /// 默认供应商药品配置列表 2017/5/3
        /// </summary>
        public ObservableCollection<DataValueViewModel> DefaultProductConfigList
        {
            get
            {
                return _defaultProductConfigList;
            }

            // Replacing the collection notifies under "DefaultProductConfigList". The setter has
            // no equality check, so assigning the same instance notifies again.
            set
            {
                _defaultProductConfigList = value;
                NotifyPropertyChanged("DefaultProductConfigList");
            }
        }

        /// <summary>
        /// 默认供应商药品配置ID  2017/5/3
        /// </summary>
        private string defaultProductConfigId;
        /// <summary>
        /// Starts as null until set. The string passed to NotifyPropertyChanged must stay equal to
        /// the property name, or the notification names a different property.
        /// </summary>
        public string DefaultProductConfigId
        {
            get { return defaultProductConfigId; }
            set
            {
                defaultProductConfigId = value;
                NotifyPropertyChanged("DefaultProductConfigId");
            }
        }


        /// <summary>
        /// 默认商户药品配置列表 2017/5/3
        /// </summary>
        public ObservableCollection<DataValueViewModel> DefaultUnitPriceConfigList
        {
            get
            {
                return _defaultUnitPriceConfigList;
            }

            // Same pattern as the product list: assigning a whole new collection notifies, while
            // edits to the current collection do not come through here.
            set
            {
                _defaultUnitPriceConfigList = value;
                NotifyPropertyChanged("DefaultUnitPriceConfigList");
            }
        }

        /// <summary>
        /// 默认商户药品配置ID  2017/5/3
        /// </summary>
        private string defaultUnitPriceConfigId;
        public string DefaultUnitPriceConfigId
        {
            get { return defaultUnitPriceConfigId; }
            set
            {
                defaultUnitPriceConfigId = value;
                NotifyPropertyChanged("DefaultUnitPriceConfigId");
            }
        }


        /// <summary>
        /// 默认付款单位列表  2017/5/3
        /// </summary>
        public ObservableCollection<DataValueViewModel> DefaultPayConfigList
        {
            get
            {
                return _defaultPayConfigList;
            }

            set
            {
                _defaultPayConfigList = value;
                NotifyPropertyChanged("DefaultPayConfigList");
            }
        }
        
        /// <summary>
        /// 默认付款单位ID  2017/5/3
        /// </summary>
        private string defaultPayConfigId;
        /// <summary>
        /// The ID is stored exactly as given, including null or an empty string, with no lookup
        /// against DefaultPayConfigList.
        /// </summary>
        public string DefaultPayConfigId
        {
            get { return defaultPayConfigId; }
            set
            {
                defaultPayConfigId = value;
                NotifyPropertyChanged("DefaultPayConfigId");
            }
        }


        /// <summary>
        /// 默认收款单位列表 2017/5/3
        /// </summary>
        public ObservableCollection<DataValueViewModel> DefaultPayeeConfigList
        {
            get
            {
                return _defaultPayeeConfigList;
            }

            set
            {
                _defaultPayeeConfigList = value;
                NotifyPropertyChanged("DefaultPayeeConfigList");
            }
        }

        /// <summary>
        /// 默认收款单位ID  2017/5/3
        /// </summary>
        private string _defaultPayeeConfigId;
        /// <summary>
        /// The backing field here is _defaultPayeeConfigId, with an underscore, unlike the other ID
        /// fields. The setter still notifies under "DefaultPayeeConfigId".
        /// </summary>
        public string DefaultPayeeConfigId
        {
            get { return _defaultPayeeConfigId; }
            set
            {
                _defaultPayeeConfigId = value;
                NotifyPropertyChanged("DefaultPayeeConfigId");
            }
        }

        /// <summary>
        /// 默认发货单位列表 2017/5/3
        /// </summary>
        public ObservableCollection<DataValueViewModel> DefaultShipperConfigList
        {
            get
            {
                return _defaultShipperConfigList;
            }

            set
            {
                _defaultShipperConfigList = value;
                NotifyPropertyChanged("DefaultShipperConfigList");
            }
        }
        /// <summary>
        /// 默认发货单位ID  2017/5/3
        /// </summary>
        private string defaultShipperConfigId;
        /// <summary>
        /// Last of the five ID properties. Like the others, it raises a notification on every
        /// assignment, whether or not the value changed.
        /// </summary>
        public string DefaultShipperConfigId
        {
            get { return defaultShipperConfigId; }
            set
            {
                defaultShipperConfigId = value;
                NotifyPropertyChanged("DefaultShipperConfigId");
            }
        }
        #endregion


    }
}
