/*
 * Holds six parameter lists named after the control plan kinds of ParameterTypeEnum, from
 * Specification through MeasuresIfNotOk.
 */
namespace PelreVio.DTO.Fmea
{
    public class ControlPlanCollectionDto
    {

        public List<ParameterDto> Specification { get; set; }
        public List<ParameterDto> MeasurementTechnique { get; set; }
        public List<ParameterDto> Volume { get; set; }
        public List<ParameterDto> Interval { get; set; }
        public List<ParameterDto> ControlMethod { get; set; }
        public List<ParameterDto> MeasuresIfNotOk { get; set; }
    }
}
