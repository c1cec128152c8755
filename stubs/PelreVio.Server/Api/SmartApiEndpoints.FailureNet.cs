// Stand-in for the server's Smart API: failure effects, modes and causes and the two networks that
// link them.
using Microsoft.AspNetCore.Mvc;
using PelreVio.DTO.Fmea;
using PelreVio.Server.Data;

namespace PelreVio.Server.Api;

public static partial class SmartApiEndpoints
{
    private static void MapFailureNet(RouteGroupBuilder api)
    {
        api.MapGet("Lvl1FailureEffect/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) => s.Lvl1.Where(x => x.FmeaId == fmeaId).ToList());
        api.MapPost("Lvl1FailureEffect", (Lvl1FailureEffectDto item, MemoryStore s) =>
        {
            item.Lvl1FailureEffectId = s.NextId();
            return Add(s.Lvl1, item);
        });
        api.MapPut("Lvl1FailureEffect/{id:int}", (int id, Lvl1FailureEffectDto item, MemoryStore s) =>
        {
            item.Lvl1FailureEffectId = id;
            return Replace(s.Lvl1, x => x.Lvl1FailureEffectId == id, item);
        });
        api.MapDelete("Lvl1FailureEffect/{id:int}", (int id, MemoryStore s) =>
        {
            s.NetworkLvl1Lvl2.RemoveAll(n => n.Lvl1FailureEffectId == id);
            return Remove(s.Lvl1, x => x.Lvl1FailureEffectId == id);
        });

        api.MapGet("Lvl2FailureMode/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) => s.Lvl2.Where(x => x.FmeaId == fmeaId).ToList());
        api.MapPost("Lvl2FailureMode", (Lvl2FailureModeDto item, MemoryStore s) =>
        {
            item.Lvl2FailureModeId = s.NextId();
            return Add(s.Lvl2, item);
        });
        api.MapPut("Lvl2FailureMode/{id:int}", (int id, Lvl2FailureModeDto item, MemoryStore s) =>
        {
            item.Lvl2FailureModeId = id;
            return Replace(s.Lvl2, x => x.Lvl2FailureModeId == id, item);
        });
        api.MapDelete("Lvl2FailureMode/{id:int}", (int id, MemoryStore s) =>
        {
            s.NetworkLvl1Lvl2.RemoveAll(n => n.Lvl2FailureModeId == id);
            s.NetworkLvl2Lvl3.RemoveAll(n => n.Lvl2FailureModeId == id);
            return Remove(s.Lvl2, x => x.Lvl2FailureModeId == id);
        });

        api.MapGet("Lvl3FailureCause/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) => s.Lvl3.Where(x => x.FmeaId == fmeaId).ToList());
        api.MapPost("Lvl3FailureCause/ByFmeaIds", ([FromBody] List<int> fmeaIds, MemoryStore s) => s.Lvl3.Where(x => fmeaIds.Contains(x.FmeaId)).ToList());
        api.MapPost("Lvl3FailureCause/HighestLvl1Severity", ([FromBody] List<int> lvl3Ids, MemoryStore s) =>
            s.Lvl3.Where(c => lvl3Ids.Contains(c.Lvl3FailureCauseId))
                .Select(c => new { c.Lvl3FailureCauseId, Severity = c.SeverityMax(s.NetworkLvl2Lvl3, s.NetworkLvl1Lvl2, s.Lvl1) })
                .Where(x => x.Severity is not null)
                .Select(x => new Lvl3FailureCauseSeverityDto { Lvl3FailureCauseId = x.Lvl3FailureCauseId, HighestSeverity = x.Severity!.Value })
                .ToList());
        api.MapPost("Lvl3FailureCause", (Lvl3FailureCauseDto item, MemoryStore s) =>
        {
            item.Lvl3FailureCauseId = s.NextId();
            return Add(s.Lvl3, item);
        });
        api.MapPut("Lvl3FailureCause/{id:int}", (int id, Lvl3FailureCauseDto item, MemoryStore s) =>
        {
            item.Lvl3FailureCauseId = id;
            return Replace(s.Lvl3, x => x.Lvl3FailureCauseId == id, item);
        });
        api.MapDelete("Lvl3FailureCause/{id:int}", (int id, MemoryStore s) => DeleteLvl3(s, id));

        api.MapGet("NetworkLvl1Lvl2/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) => s.NetworkLvl1Lvl2.Where(n => n.FmeaId == fmeaId).ToList());
        api.MapPost("NetworkLvl1Lvl2", (NetworkLvl1Lvl2Dto link, MemoryStore s) =>
            s.NetworkLvl1Lvl2.Find(n => n.Lvl1FailureEffectId == link.Lvl1FailureEffectId && n.Lvl2FailureModeId == link.Lvl2FailureModeId)
            ?? Add(s.NetworkLvl1Lvl2, new NetworkLvl1Lvl2Dto { ID = s.NextId(), FmeaId = link.FmeaId, Lvl1FailureEffectId = link.Lvl1FailureEffectId, Lvl2FailureModeId = link.Lvl2FailureModeId }));
        api.MapDelete("NetworkLvl1Lvl2/{id:int}", (int id, MemoryStore s) => Remove(s.NetworkLvl1Lvl2, n => n.ID == id));

        api.MapGet("NetworkLvl2Lvl3/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) => s.NetworkLvl2Lvl3.Where(n => n.FmeaId == fmeaId).ToList());
        api.MapPost("NetworkLvl2Lvl3", (NetworkLvl2Lvl3Dto link, MemoryStore s) =>
            s.NetworkLvl2Lvl3.Find(n => n.Lvl2FailureModeId == link.Lvl2FailureModeId && n.Lvl3FailureCauseId == link.Lvl3FailureCauseId)
            ?? Add(s.NetworkLvl2Lvl3, new NetworkLvl2Lvl3Dto { ID = s.NextId(), FmeaId = link.FmeaId, Lvl2FailureModeId = link.Lvl2FailureModeId, Lvl3FailureCauseId = link.Lvl3FailureCauseId }));
        api.MapDelete("NetworkLvl2Lvl3/{id:int}", (int id, MemoryStore s) => Remove(s.NetworkLvl2Lvl3, n => n.ID == id));
    }

    /// <summary>
    /// Drops a cause with its links to modes and its actions.
    /// </summary>
    private static IResult DeleteLvl3(MemoryStore s, int id)
    {
        s.NetworkLvl2Lvl3.RemoveAll(n => n.Lvl3FailureCauseId == id);
        s.Actions.RemoveAll(a => a.Level3Id == id);
        return Remove(s.Lvl3, x => x.Lvl3FailureCauseId == id);
    }
}
