/*
 * Associates a parameter with an optional company or FMEA; IsLinked starts true for each new
 * instance.
 */
using System.ComponentModel.DataAnnotations;

namespace PelreVio.DTO.Fmea
{
    public class ParameterLinkDto
    {
        [Key]
        public int ParameterLinkId { get; set; }
        public int? ParameterId { get; set; }
        public ParameterDto Parameter { get; set; }
        public int? CompanyId { get; set; }
        public int? FmeaId { get; set; }
        public bool IsLinked { get; set; } = true;
    }
}
