/*
 * Holds one account order log entry as plain auto-properties with no logic. The three amounts are
 * non-nullable decimals that read 0 when unset, DataType is a nullable int, and AddTime is kept as
 * a string.
 */
namespace SeldaTro.Model.Remote
{
    public class AccountOrderLogRespRO
    {
        public string Id { get; set; }

        public string AccountId { get; set; }

        public string AccountName { get; set; }

        public string DataTypeCode { get; set; }

        public string DataTypeName { get; set; }

        public int? DataType { get; set; }

        public string DataNo { get; set; }

        public string DataId { get; set; }

        public string ExtendData { get; set; }

        public decimal Price { get; set; }

        public decimal AccumulatePrice { get; set; }

        public decimal AccountOriginPrice { get; set; }

        public string Description { get; set; }

        public string Remark { get; set; }

        public string AddTime { get; set; }

    }
}
