/*
 * Holds one control plan row of an FMEA, marked as belonging to failure modes or failure causes,
 * with a rating and texts for machines and tools, specification, measurement technique, volume,
 * interval, control method and measures if not OK.
 */
using PelreVio.Models.FmeaSmart;

namespace PelreVio.DTO.Fmea
{
    public class SmartControlPlanDto
    {
        public int SmartControlPlanId { get; set; }
        public int FmeaId { get; set; }
        public ControlPlanTypeEnum ControlPlanType { get; set; }
        public int? RatingDiscoveryFM { get; set; }
        public string? MaschineDeviceToolsForManufacturing { get; set; }
        public string? Specification { get; set; }
        public string? MeasurementTechnique { get; set; }
        public string? Volume { get; set; }
        public string? Interval { get; set; }
        public string? ControlMethod { get; set; }
        public string? MeasureIfNotOk { get; set; }
    }
}
