/*
 * Describes a member product with names, a remark, and non-nullable SalePrice and SavePrice.
 * Enabled, Recommended and Deleted are plain ints, so unset values read 0.
 */
namespace SeldaTro.Model.Remote
{
    public class SysMemberProductRespRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public string Remark { get; set; }

        public decimal SalePrice { get; set; }

        public decimal SavePrice { get; set; }

        public int Enabled { get; set; }

        public int Recommended { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

        public int Deleted { get; set; }
    }
}
