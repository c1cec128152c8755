/*
 * Derives the Ap value of a failure cause from the failure network. GetLvl1Items collects the
 * level-1 failure effects linked to a level-2 failure mode. GetApValue then passes the highest
 * severity among those effects, together with the cause's occurrence and detection ratings, to
 * ApValues.GetApValue.
 */
namespace PelreVio.DTO.Shared;

public static class ILvl2FailureModeDtoExtensions
{
    public static List<ILvl1FailureEffect> GetLvl1Items(this ILvl2FailureMode lvl2FailureModeDto, List<INetworkLvl1Lvl2> lvl1lvl2Network, List<ILvl1FailureEffect> lvl1FailureEffectsList)
    {
        List<ILvl1FailureEffect> result = [];

        // Keeps only the links for this failure mode. When none exist, an empty list is returned.
        List<INetworkLvl1Lvl2> network = [.. lvl1lvl2Network.Where(x => x.Lvl2FailureModeId == lvl2FailureModeDto.Lvl2FailureModeId)];

        if (network.Any())
        {
            // Each effect appears once for every entry it has in lvl1FailureEffectsList, in that
            // list's order, no matter how many links point to it.
            result.AddRange([.. lvl1FailureEffectsList
            .Where(lvl1 => network.Any(n => n.Lvl1FailureEffectId == lvl1.Lvl1FailureEffectId))]);
        }
        return result;
    }

    public static ApValues.ApEnum? GetApValue(this ILvl3FailureCause lvl3, ILvl2FailureMode lvl2, List<INetworkLvl1Lvl2> lvl1lvl2Network, List<ILvl1FailureEffect> lvl1FailureEffectsList)
    {
        // Returns null when the cause is missing or either of its ratings is missing.
        if (lvl3 == null || !lvl3.OccurrenceOfTheFC.HasValue || !lvl3.DetectionOfTheFcFm.HasValue) return null;

        List<ILvl1FailureEffect> lvl1items = GetLvl1Items(lvl2, lvl1lvl2Network, lvl1FailureEffectsList);
        if (!lvl1items.Any()) return null;

        // A null severity counts as 1. For example, severities 8, null and 5 with O=4 and D=3 give
        // maxS=8 and the call GetApValue(8, 4, 3).
        int maxS = lvl1items.Max(x => x.Severity ?? 1);
        int O = lvl3.OccurrenceOfTheFC.Value;
        int D = lvl3.DetectionOfTheFcFm.Value;

        // If any of the three numbers is zero or negative, null is returned without a lookup.
        if (maxS > 0 && O > 0 && D > 0)
        {
            return ApValues.GetApValue(maxS, O, D);
        }

        return null;
    }
}
