/*
 * Stores per-FMEA view settings: which process ids are visible and whether PcDc lines show.
 */
using System.ComponentModel.DataAnnotations;

namespace PelreVio.DTO.Fmea
{
    public class SmartViewConfigDto
    {
        [Key]
        public int SmartViewConfigId { get; set; }
        public int FmeaId { get; set; }
        public List<int> VisibleProcessIds { get; set; }
        public bool PcDcLinesVisible { get; set; }
    }
}
