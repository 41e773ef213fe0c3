/*
 * Holds one line of a return or exchange order as bindable state, where each property setter
 * stores its value and then raises a change notification through the inherited
 * NotifyPropertyChanged. Most data properties have a matching boolean "Changed" flag, which is a
 * separate property with its own notification; Id and FeatureId have none. No setter sets or
 * clears any flag, so whatever code owns this object has to keep each flag in step with its value.
 * No property is computed from any other.
 */
using System;
using Valnetia.ViewModels;

namespace Valnetia.ViewModels.MyApp.Order
{
    /// <summary>
    ///退换单明细  视图模型
    /// </summary>
    public class OrderTraceExchangeOrderItemViewModel : PropertyChangedBase
    {        /// <summary>
             ///自动ID  属性
             /// </summary>		
        private String id;
        ///<summary>
        /// 自动ID 
        /// </summary>
        public String Id
        {
            get { return id; }
            // There is no equality check, so assigning the same Id again still raises a
            // notification.
            set
            {
                // The field is stored before notifying, so a handler that reads Id during the
                // notification sees the new value.
                id = value;
                // The name is a plain string literal, so renaming the property leaves this string
                // stale unless it is edited too.
                NotifyPropertyChanged("Id");
            }
        }


        /// <summary>
        ///物资名称  属性
        /// </summary>		
        private String featureName;
        ///<summary>
        /// 物资名称 
        /// </summary>
        public String FeatureName
        {
            get { return featureName; }
            set
            {
                featureName = value;
                NotifyPropertyChanged("FeatureName");
            }
        }

        /// <summary>
        /// 物资名称改变状态
        /// </summary>
        private bool _featureNameChanged;
        /// <summary>
        /// Assigning FeatureName never touches this flag, so setting FeatureName alone leaves
        /// FeatureNameChanged at its earlier value.
        /// </summary>
        public bool FeatureNameChanged
        {
            get { return _featureNameChanged; }
            set
            {
                _featureNameChanged = value;
                NotifyPropertyChanged("FeatureNameChanged");
            }
        }


        /// <summary>
        ///物资Id  属性
        /// </summary>		
        private String featureId;
        ///<summary>
        /// 物资Id 
        /// </summary>
        public String FeatureId
        {
            get { return featureId; }
            set
            {
                featureId = value;
                NotifyPropertyChanged("FeatureId");
            }
        }


        /// <summary>
        ///退换价  属性
        /// </summary>		
        private Decimal? unitPrice;
        ///<summary>
        /// 退换价 
        /// </summary>
        public Decimal? UnitPrice
        {
            get { return unitPrice; }
            // Null is kept distinct from zero, so a cleared price and a zero price notify the same
            // way but hold different values.
            set
            {
                unitPrice = value;
                NotifyPropertyChanged("UnitPrice");
            }
        }

        /// <summary>
        /// 退换价改变状态
        /// </summary>
        private bool _unitPriceChanged;
        public bool UnitPriceChanged
        {
            get { return _unitPriceChanged; }
            set
            {
                _unitPriceChanged = value;
                NotifyPropertyChanged("UnitPriceChanged");
            }
        }


        /// <summary>
        ///退换单剩余量  属性
        /// </summary>		
        private Double? remnantVolume;
        ///<summary>
        /// 退换单剩余量 
        /// </summary>
        public Double? RemnantVolume
        {
            // This is a nullable double, while Amount is a nullable Int64, so a volume can be
            // fractional and a count cannot.
            get { return remnantVolume; }
            set
            {
                remnantVolume = value;
                NotifyPropertyChanged("RemnantVolume");
            }
        }

        /// <summary>
        /// 退换单剩余量改变状态
        /// </summary>
        private bool _remnantVolumeChanged;
        public bool RemnantVolumeChanged
        {
            get { return _remnantVolumeChanged; }
            set
            {
                _remnantVolumeChanged = value;
                NotifyPropertyChanged("RemnantVolumeChanged");
            }
        }


        /// <summary>
        ///数量  属性
        /// </summary>		
        private Int64? amount;
        ///<summary>
        /// 数量 
        /// </summary>
        public Int64? Amount
        {
            // The value is stored exactly as given, with no range check, so a negative or null
            // count is accepted.
            get { return amount; }
            set
            {
                amount = value;
                NotifyPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// 数量改变状态
        /// </summary>
        private bool _amountChanged;
        public bool AmountChanged
        {
            get { return _amountChanged; }
            set
            {
                _amountChanged = value;
                NotifyPropertyChanged("AmountChanged");
            }
        }


        /// <summary>
        ///退换量  属性
        /// </summary>		
        private Double? singleVolume;
        ///<summary>
        /// 退换量 
        /// </summary>
        public Double? SingleVolume
        {
            // SingleVolume and Volume carry the same label but are separate fields with separate
            // flags, so setting one leaves the other unchanged.
            get { return singleVolume; }
            set
            {
                singleVolume = value;
                NotifyPropertyChanged("SingleVolume");
            }
        }

        /// <summary>
        /// 退换量改变状态
        /// </summary>
        private bool _singleVolumeChanged;
        public bool SingleVolumeChanged
        {
            get { return _singleVolumeChanged; }
            set
            {
                _singleVolumeChanged = value;
                NotifyPropertyChanged("SingleVolumeChanged");
            }
        }


        /// <summary>
        ///退换量  属性
        /// </summary>		
        private Double? volume;
        ///<summary>
        /// 退换量 
        /// </summary>
        public Double? Volume
        {
            // Volume is not derived from SingleVolume and Amount: setting SingleVolume to 2 and
            // Amount to 5 leaves Volume as it was, not 10.
            get { return volume; }
            set
            {
                volume = value;
                NotifyPropertyChanged("Volume");
            }
        }

        /// <summary>
        /// 退换量改变状态
        /// </summary>
        private bool _volumeChanged;
        public bool VolumeChanged
        {
            get { return _volumeChanged; }
            set
            {
                _volumeChanged = value;
                NotifyPropertyChanged("VolumeChanged");
            }
        }


        /// <summary>
        ///退换金额  属性
        /// </summary>		
        private Decimal? price;
        ///<summary>
        /// 退换金额 
        /// </summary>
        public Decimal? Price
        {
            // Price is not computed here: setting UnitPrice to 10 and Volume to 3 leaves Price at
            // its earlier value, not 30, so the caller must assign it.
            get { return price; }
            set
            {
                price = value;
                NotifyPropertyChanged("Price");
            }
        }

        /// <summary>
        /// 退换金额改变状态
        /// </summary>
        private bool _priceChanged;
        /// <summary>
        /// This is the last flag, and like the others it is only changed by direct assignment.
        /// </summary>
        public bool PriceChanged
        {
            get { return _priceChanged; }
            set
            {
                _priceChanged = value;
                NotifyPropertyChanged("PriceChanged");
            }
        }
    }
}
