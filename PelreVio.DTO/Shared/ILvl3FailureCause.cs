/*
 * Contract for a level 3 failure cause tied to a process flow item, with work element texts,
 * prevention and detection controls and their ratings. Order and ProcessStepNo are not part of it;
 * Lvl3FailureCauseDto adds both, taking Order through IOrder.
 */
namespace PelreVio.DTO.Shared
{
    public interface ILvl3FailureCause
    {
        int Lvl3FailureCauseId { get; set; }
        int FmeaId { get; set; }
        int ProcessFlowItemId { get; set; }
        string FunctionProcessStep { get; set; }
        string ProcessWorkElements { get; set; }
        int? ProcessWorkElementsTypeId { get; set; }
        string ProcessWorkElementFunction { get; set; }
        string FailureCauseOfTheWorkElement { get; set; }
        string CurrentPreventionControlOfFC { get; set; }
        int? OccurrenceOfTheFC { get; set; }
        string CurrentDetectionControlForFcOrFM { get; set; }
        int? DetectionOfTheFcFm { get; set; }
        int? SpecialCharacteristicsProcessId { get; set; }
        int? ControlPlanId { get; set; }
    }
}
