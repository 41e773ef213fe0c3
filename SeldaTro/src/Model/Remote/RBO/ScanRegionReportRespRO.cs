/*
 * Holds one region row of a report: code, name, and a nullable long scan count and proportion.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class ScanRegionReportRespRO
    {
        public String RegionCode { get; set; }

        public String RegionName { get; set; }

        public long? ScanCount { get; set; }

        public long? Proportion { get; set; }
    }
}
