/*
 * Contract for a level 2 failure mode row with its texts, optional special characteristic and
 * control plan ids, and control-plan-relevant process ids; Lvl2FailureModeDto implements it.
 */
namespace PelreVio.DTO.Shared
{
    public interface ILvl2FailureMode
    {
        int Lvl2FailureModeId { get; set; }
        int FmeaId { get; set; }
        int Order { get; set; }
        string FailureMode { get; set; }
        string FunctionAndRequirement { get; set; }
        string ProductCharacteristic { get; set; }
        string Specification { get; set; }
        int? SpecialCharacteristicsId { get; set; }
        int? ControlPlanId { get; set; }
        List<int> ProcessIdsControlPlanRelevant { get; set; }
    }
}
