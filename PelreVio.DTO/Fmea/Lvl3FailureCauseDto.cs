/*
 * Holds a level 3 failure cause row for a process flow item, with occurrence and detection ratings
 * validated to 1 to 10, and derives its highest severity by following the mode-to-cause and
 * effect-to-mode link lists up to the effects.
 */
using System.ComponentModel.DataAnnotations;
using PelreVio.DTO.Shared;
using PelreVio.DTO.Shared.Interfaces;


namespace PelreVio.DTO.Fmea
{
    public class Lvl3FailureCauseDto : ILvl3FailureCause, IOrder
    {
        [Key]
        public int Lvl3FailureCauseId { get; set; }
        public int FmeaId { get; set; }
        public int ProcessFlowItemId { get; set; }
        public int Order { get; set; }
        public int ProcessStepNo { get; set; }
        public string? FunctionProcessStep { get; set; }
        public string? ProcessWorkElements { get; set; }
        public int? ProcessWorkElementsTypeId { get; set; }
        public string? ProcessWorkElementFunction { get; set; }
        public string? FailureCauseOfTheWorkElement { get; set; }
        public string? CurrentPreventionControlOfFC { get; set; }
        [Range(1, 10)]

        public int? OccurrenceOfTheFC { get; set; }
        public string? CurrentDetectionControlForFcOrFM { get; set; }
        [Range(1, 10)]

        public int? DetectionOfTheFcFm { get; set; }
        public int? SpecialCharacteristicsProcessId { get; set; }
        public int? ControlPlanId { get; set; }

        /// <summary>
        /// Collects the modes linked to this cause, then the effects linked to those modes, and
        /// returns their largest Severity. Example: cause 7 links to mode 3, mode 3 to effects 1
        /// and 2 with severities 4 and 8, result 8. Null when no link exists, when no matched
        /// effect is in lvl1, or when all their severities are null.
        /// </summary>
        public int? SeverityMax(List<NetworkLvl2Lvl3Dto> lvl2Lvl3, List<NetworkLvl1Lvl2Dto> lvl1Lvl2, List<Lvl1FailureEffectDto> lvl1)
        {
            var lvl2FailureModeIds = lvl2Lvl3.Where(n => n.Lvl3FailureCauseId == Lvl3FailureCauseId).Select(n => n.Lvl2FailureModeId).ToList();
            if (lvl2FailureModeIds.Any())
            {
                var lvl1FailureEffectIds = lvl1Lvl2.Where(n => lvl2FailureModeIds.Contains(n.Lvl2FailureModeId)).Select(n => n.Lvl1FailureEffectId).ToList();
                if (lvl1FailureEffectIds.Any())
                {
                    return lvl1.Where(l => lvl1FailureEffectIds.Contains(l.Lvl1FailureEffectId)).Max(l => l.Severity);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// HighestSeverity is a plain int, whereas SeverityMax yields a nullable value.
    /// </summary>
    public class Lvl3FailureCauseSeverityDto
    {
        public int Lvl3FailureCauseId { get; set; }
        public int HighestSeverity { get; set; }
    }
}
