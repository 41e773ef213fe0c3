/*
 * Describes a shipper with a contact Phone, nullable Enabled and Deleted codes, a nullable
 * RemainVolume double, and string timestamps.
 */
namespace SeldaTro.Model.Remote
{
    public class ShipperRespRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }

        public int? Enabled { get; set; }

        public string Description { get; set; }

        public double? RemainVolume { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

        public int? Deleted { get; set; }
    }
}
