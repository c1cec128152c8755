/*
 * Marks whether a control plan row belongs to failure modes (0) or failure causes (1).
 */
namespace PelreVio.Models.FmeaSmart
{
    public enum ControlPlanTypeEnum
    {
        FailureMode,
        FailureCause
    }
}
