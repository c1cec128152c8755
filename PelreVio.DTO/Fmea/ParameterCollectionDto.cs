/*
 * Holds seven parameter lists, such as Fmea5M, RiskLevel and Team, each a set of ParameterDto
 * values of that kind.
 */
namespace PelreVio.DTO.Fmea
{
    public class ParameterCollectionDto
    {
        public List<ParameterDto> Fmea5M { get; set; }
        public List<ParameterDto> RiskLevel { get; set; }
        public List<ParameterDto> Team { get; set; }
        public List<ParameterDto> ProcessTypes { get; set; }
        public List<ParameterDto> Status { get; set; }
        public List<ParameterDto> LessonsLearndTypes { get; set; }
        public List<ParameterDto> SpecialCharacteristics { get; set; }
    }
}
