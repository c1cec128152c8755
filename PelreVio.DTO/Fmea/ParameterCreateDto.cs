/*
 * Adds optional CompanyId and FmeaId to the ParameterDto fields when creating a parameter.
 */
namespace PelreVio.DTO.Fmea
{
    public class ParameterCreateDto : ParameterDto
    {
        public int? CompanyId { get; set; }
        public int? FmeaId { get; set; }
    }
}
