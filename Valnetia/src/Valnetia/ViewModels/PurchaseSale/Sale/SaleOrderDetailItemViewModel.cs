/*
 * Models one editable sale order detail row whose numeric inputs are kept as strings and
 * recalculated whenever they are assigned. Setting UnitPrice, SingleVolume, Amount or
 * RemnantVolume runs RefreshPriceAndVolume, which derives Volume and Price and then calls back
 * into the owning SaleOrderDetail. Assigning Volume there in turn runs RefreshAfterRemainVolume,
 * and setting RemainVolume does the same. Both refresh methods do nothing while SaleOrderDetail is
 * null, so the parent must be attached before edits take effect. Each setter refreshes before
 * raising its own change notification.
 */
using System.Collections.Generic;
using Valnetia.SDK.Extension;
using SeldaTro.Utils;

namespace Valnetia.ViewModels.PurchaseSale.Sale {
    /// <summary>
    /// 订单明细项模型
    /// </summary>
    public class SaleOrderDetailItemViewModel : PropertyChangedBase {
        /// <summary>
		/// 行号，不需要保存数据库
		/// </summary>
		public int RowId { get; set; }

        /// <summary>
		/// 修正单价，不需要保存数据库
		/// </summary>
		public decimal FixSinglePrice { get; set; }

        /// <summary>
        /// 档差价
        /// </summary>
        public decimal RankDifferPrice { get; set; }

        /// <summary>
		/// 预录的单件规格（斤）
		/// </summary>
		public double PrepareSingleVolume { get; set; }

        /// <summary>
        /// While true, RefreshPriceAndVolume skips its whole calculation.
        /// </summary>
        private bool hangCalc;

        private string id;
        public string Id {
            get { return this.id; }
            set {
                this.id = value;
                NotifyPropertyChanged("Id");
            }
        }

        private string featureName;
        /// <summary>
        /// 特征类型名称
        /// </summary>
        public string FeatureName {
            get { return this.featureName; }
            set {
                this.featureName = value;
                NotifyPropertyChanged("FeatureName");
            }
        }

        private string featureId;
        /// <summary>
        /// 特征类型编号
        /// </summary>
        public string FeatureId {
            get { return this.featureId; }
            set {
                this.featureId = value;
                NotifyPropertyChanged("FeatureId");
            }
        }

        /// <summary>
        /// Held as text; it is converted with ToDecimal only inside RefreshPriceAndVolume, so input
        /// is not checked on assignment.
        /// </summary>
        private string unitPrice;
        /// <summary>
        /// 单价
        /// </summary>
        public string UnitPrice {
            get { return this.unitPrice; }
            set {
                this.unitPrice = value;
                RefreshPriceAndVolume();
                NotifyPropertyChanged("UnitPrice");
            }
        }

        private string remnantVolume;
        /// <summary>
        /// 余量
        /// </summary>
        public string RemnantVolume {
            get { return this.remnantVolume; }
            set {
                this.remnantVolume = value;
                RefreshPriceAndVolume();
                NotifyPropertyChanged("RemnantVolume");
            }
        }

        /// <summary>
        /// Piece count, read with ToLong when Volume is derived.
        /// </summary>
        private string amount;
        /// <summary>
        /// 数量
        /// </summary>
        public string Amount {
            get { return this.amount; }
            set {
                this.amount = value;
                RefreshPriceAndVolume();
                NotifyPropertyChanged("Amount");
            }
        }

        private string singleVolume;
        /// <summary>
        /// 单件规格（斤）
        /// </summary>
        public string SingleVolume {
            get { return this.singleVolume; }
            set {
                this.singleVolume = value;
                RefreshPriceAndVolume();
                NotifyPropertyChanged("SingleVolume");
            }
        }

        /// <summary>
        /// Assigned by RefreshPriceAndVolume as well as from outside; either way the assignment
        /// recomputes AfterRemainVolume.
        /// </summary>
        private double? volume;
        /// <summary>
        /// 重量
        /// </summary>
        public double? Volume {
            get { return this.volume; }
            set {
                this.volume = value;
                RefreshAfterRemainVolume();
                NotifyPropertyChanged("Volume");
            }
        }

        private decimal? price;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal? Price {
            get { return this.price; }
            set {
                this.price = value;
                NotifyPropertyChanged("Price");
            }
        }

        private int dataType;
        /// <summary>
        /// 数据类型
        /// </summary>
        public int DataType {
            get { return this.dataType; }
            set {
                this.dataType = value;
                NotifyPropertyChanged("DataType");
            }
        }

        private double? remainVolume;
        /// <summary>
        /// 剩余余量
        /// </summary>
        public double? RemainVolume {
            get { return this.remainVolume; }
            set {
                this.remainVolume = value;
                RefreshAfterRemainVolume();
                NotifyPropertyChanged("RemainVolume");
            }
        }

        /// <summary>
        /// Derived value; setting it directly triggers no refresh, and it is overwritten on the
        /// next Volume or RemainVolume change.
        /// </summary>
        private double? afterRemainVolume;
        /// <summary>
        /// 计算后的剩余余量
        /// </summary>
        public double? AfterRemainVolume {
            get { return this.afterRemainVolume; }
            set {
                this.afterRemainVolume = value;
                NotifyPropertyChanged("AfterRemainVolume");
            }
        }

        /// <summary>
        /// Owning detail view model; until it is set, none of the setters recalculate.
        /// </summary>
        public SaleOrderDetailViewModel SaleOrderDetail { get; set; }
        /// <summary>
        /// Replaces blank text inputs with "0" and a null RemainVolume with 0, each through its
        /// setter, so with a parent attached every replacement reruns the matching refresh.
        /// </summary>
        public void RefreshZeroForNull() {
            if (UnitPrice.IsBlank()) {
                this.UnitPrice = "0";
            }
            if (SingleVolume.IsBlank()) {
                this.SingleVolume = "0";
            }
            if (Amount.IsBlank()) {
                this.Amount = "0";
            }
            if (RemnantVolume.IsBlank()) {
                this.RemnantVolume = "0";
            }
            if (!RemainVolume.HasValue) {
                this.RemainVolume = 0;
            }
        }


        /// <summary>
        /// Example: SingleVolume "2.5", Amount "4" and RemnantVolume "1" give Volume 2.5 × 4 + 1 =
        /// 11; with RemainVolume 20, the Volume setter then makes AfterRemainVolume 9.
        /// </summary>
        public void RefreshPriceAndVolume() {
            if (this.SaleOrderDetail != null && !this.hangCalc) {
                var singleVolumeDouble = SingleVolume.ToDouble();
                var amountLong = Amount.ToLong();
                var remnantVolumeDouble = RemnantVolume.ToDouble();
                var unitPriceDecimal = UnitPrice.ToDecimal();
                Volume = singleVolumeDouble * amountLong + remnantVolumeDouble;
                // Price comes from CalcUtils.MultiplyValue with the unit price, the volume (null
                // read as 0), the parent's ClearingMode converted to int, and 0.
                Price = CalcUtils.MultiplyValue(unitPriceDecimal, Volume.GetValueOrDefault(), System.Convert.ToInt32(SaleOrderDetail.ClearingMode), 0);
                // Both parent calls happen only after this row's Volume and Price hold their new
                // values.
                this.SaleOrderDetail.WriteRankSinglePrice(this);
                this.SaleOrderDetail.RefreshSummary();
                this.hangCalc = false;
            }
        }

        public void RefreshAfterRemainVolume() {
            if (SaleOrderDetail != null) {
                // A null RemainVolume or Volume counts as 0, so with no remain volume the result
                // is the negative of Volume.
                AfterRemainVolume = RemainVolume.GetValueOrDefault() - Volume.GetValueOrDefault();
                SaleOrderDetail.RefreshAfterRemainVolumeSummary();
            }
        }
    }
}
