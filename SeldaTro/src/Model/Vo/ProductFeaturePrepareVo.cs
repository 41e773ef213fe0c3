using System;

namespace SeldaTro.Model.Vo
{
	/// <summary>
	/// Plain mutable holder without validation; string properties stay null until assigned.
	/// </summary>
	public class ProductFeaturePrepareVo
	{
		public string Id { get; set; }
        public string Username { get; set; }
        public string PurchaserId { get; set; }
        public Int32 Sequence { get; set; }
        public string ProductId { get; set; }
        /// <summary>
        /// Volume and both prices are strings, so arithmetic needs parsing first.
        /// </summary>
        public string PrepareSingleVolume { get; set; }
        public string FixSinglePrice { get; set; }
        public string RankDifferPrice { get; set; }
    }
}
