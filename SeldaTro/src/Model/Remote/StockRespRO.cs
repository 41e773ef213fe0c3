/*
 * Holds one stock entry: name, nullable decimal Volume, nullable CustomCount and Enabled ints, a
 * description and string timestamps.
 */
namespace SeldaTro.Model.Remote
{
    public class StockRespRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public decimal? Volume { get; set; }

        public int? CustomCount { get; set; }

        public int? Enabled { get; set; }

        public string Description { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
