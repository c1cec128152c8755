// Stand-in for the server's Smart API: FMEAs, companies, actions, process flow, view settings and
// the form.
using Microsoft.AspNetCore.Mvc;
using PelreVio.DTO.Fmea;
using PelreVio.Server.Data;

namespace PelreVio.Server.Api;

public static partial class SmartApiEndpoints
{
    private static void MapFmea(RouteGroupBuilder api)
    {
        api.MapGet("Fmea", (MemoryStore s) => s.Fmeas.ToList());
        api.MapGet("Fmea/{id:int}", (int id, MemoryStore s) => Found(s.Fmeas.Find(f => f.Id == id)));
        api.MapPost("Fmea", (FmeaDto fmea, MemoryStore s) => AddFmea(s, fmea));
        api.MapPut("Fmea/{id:int}", (int id, FmeaDto fmea, MemoryStore s) =>
        {
            fmea.Id = id;
            fmea.MasterDataId = s.Fmeas.Find(f => f.Id == id)?.MasterDataId ?? fmea.MasterDataId;
            return Replace(s.Fmeas, f => f.Id == id, fmea);
        });
        api.MapDelete("Fmea/{id:int}", (int id, MemoryStore s) => DeleteFmea(s, id));

        api.MapGet("Company", (MemoryStore s) => s.Companies.ToList());
        api.MapPost("Company/ByIds", ([FromBody] List<int> ids, MemoryStore s) => s.Companies.Where(c => ids.Contains(c.CompanyId)).ToList());

        api.MapGet("FmeaAction/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) => s.Actions.Where(a => a.FmeaId == fmeaId).ToList());
        api.MapPost("FmeaAction/ByFmeaIds", ([FromBody] List<int> fmeaIds, MemoryStore s) => s.Actions.Where(a => fmeaIds.Contains(a.FmeaId)).ToList());
        api.MapPost("FmeaAction", (ActionDto action, MemoryStore s) =>
        {
            action.Id = s.NextId();
            // The grid shows No and does not let it be edited: the next number within the FMEA.
            if (action.No == 0)
                action.No = s.Actions.Where(a => a.FmeaId == action.FmeaId).Select(a => a.No).DefaultIfEmpty(0).Max() + 1;
            return Add(s.Actions, action);
        });
        api.MapPut("FmeaAction/{id:int}", (int id, ActionDto action, MemoryStore s) =>
        {
            action.Id = id;
            return Replace(s.Actions, a => a.Id == id, action);
        });
        api.MapDelete("FmeaAction/{id:int}", (int id, MemoryStore s) => Remove(s.Actions, a => a.Id == id));

        api.MapGet("ProcessFlow/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) => s.ProcessFlow.Where(p => p.FmeaId == fmeaId).ToList());
        api.MapPost("ProcessFlow/ByFmeaIds", ([FromBody] List<int> fmeaIds, MemoryStore s) => s.ProcessFlow.Where(p => fmeaIds.Contains(p.FmeaId)).ToList());
        api.MapPost("ProcessFlow", (ProcessFlowItemDto item, MemoryStore s) =>
        {
            item.Id = s.NextId();
            return Add(s.ProcessFlow, item);
        });
        api.MapPut("ProcessFlow/{id:int}", (int id, ProcessFlowItemDto item, MemoryStore s) =>
        {
            item.Id = id;
            return Replace(s.ProcessFlow, p => p.Id == id, item);
        });
        api.MapDelete("ProcessFlow/{id:int}", (int id, MemoryStore s) => DeleteProcessFlowItem(s, id));

        api.MapGet("SmartViewConfig/ByFmea/{fmeaId:int}", (int fmeaId, MemoryStore s) => s.ViewConfigs.Where(c => c.FmeaId == fmeaId).ToList());
        api.MapPost("SmartViewConfig", (SmartViewConfigDto config, MemoryStore s) =>
        {
            config.SmartViewConfigId = s.NextId();
            return Add(s.ViewConfigs, config);
        });
        api.MapPut("SmartViewConfig/{id:int}", (int id, SmartViewConfigDto config, MemoryStore s) =>
        {
            config.SmartViewConfigId = id;
            return Replace(s.ViewConfigs, c => c.SmartViewConfigId == id, config);
        });

        api.MapGet("FmeaForm/{fmeaId:int}", (int fmeaId, MemoryStore s) =>
            s.Fmeas.Exists(f => f.Id == fmeaId) ? Results.Ok(FmeaForm.Lines(s, fmeaId)) : Results.NotFound());
    }

    /// <summary>
    /// Gives the FMEA its id and its (empty) master data, and links to it the global parameters
    /// and those of its company.
    /// </summary>
    private static FmeaDto AddFmea(MemoryStore s, FmeaDto fmea)
    {
        fmea.Id = s.NextId();
        var masterData = new FmeaMasterDataDto { MasterDataId = s.NextId(), FmeaId = fmea.Id };
        fmea.MasterDataId = masterData.MasterDataId;
        s.Fmeas.Add(fmea);
        s.MasterData.Add(masterData);

        var linked = s.Parameters.Where(p => p.Parameter.Visibility == ParameterVisiblityEnum.Global
            || p.Parameter.Visibility == ParameterVisiblityEnum.Company && p.CompanyId == fmea.CompanyId);
        foreach (var p in linked.ToList())
            s.ParameterLinks.Add(new StoredParameterLink(s.NextId(), p.Parameter.ParameterId, fmea.CompanyId, fmea.Id, true));
        return fmea;
    }

    /// <summary>
    /// Drops the FMEA with everything that hangs on it, its own parameters included.
    /// </summary>
    private static IResult DeleteFmea(MemoryStore s, int id)
    {
        if (s.Fmeas.RemoveAll(f => f.Id == id) == 0)
            return Results.NotFound();

        var masterDataIds = s.MasterData.Where(m => m.FmeaId == id).Select(m => m.MasterDataId).ToHashSet();
        var productIds = s.ComparableProducts.Where(p => masterDataIds.Contains(p.MasterDataId)).Select(p => p.Id).ToHashSet();
        s.ComparableProductItems.RemoveAll(i => productIds.Contains(i.LLComparableProductsId));
        s.ComparableProducts.RemoveAll(p => masterDataIds.Contains(p.MasterDataId));
        s.LegalRequirements.RemoveAll(r => masterDataIds.Contains(r.MasterDataId));
        s.SpecialCharacteristics.RemoveAll(c => masterDataIds.Contains(c.MasterDataId));
        s.Interfaces.RemoveAll(i => masterDataIds.Contains(i.MasterDataId));
        s.Resources.RemoveAll(r => masterDataIds.Contains(r.MasterDataId));
        s.MasterData.RemoveAll(m => m.FmeaId == id);

        s.Lvl1.RemoveAll(x => x.FmeaId == id);
        s.Lvl2.RemoveAll(x => x.FmeaId == id);
        s.Lvl3.RemoveAll(x => x.FmeaId == id);
        s.NetworkLvl1Lvl2.RemoveAll(n => n.FmeaId == id);
        s.NetworkLvl2Lvl3.RemoveAll(n => n.FmeaId == id);
        s.Actions.RemoveAll(a => a.FmeaId == id);
        s.ProcessFlow.RemoveAll(p => p.FmeaId == id);
        s.ViewConfigs.RemoveAll(c => c.FmeaId == id);

        var ownParameterIds = s.Parameters
            .Where(p => p.FmeaId == id && p.Parameter.Visibility == ParameterVisiblityEnum.FMEA)
            .Select(p => p.Parameter.ParameterId).ToHashSet();
        s.Parameters.RemoveAll(p => ownParameterIds.Contains(p.Parameter.ParameterId));
        s.ParameterLinks.RemoveAll(l => l.FmeaId == id || ownParameterIds.Contains(l.ParameterId));
        return Results.NoContent();
    }

    /// <summary>
    /// Drops a process with its steps (or a single step), and the causes placed on them.
    /// </summary>
    private static IResult DeleteProcessFlowItem(MemoryStore s, int id)
    {
        var ids = s.ProcessFlow.Where(p => p.Id == id || p.ParentId == id).Select(p => p.Id).ToHashSet();
        if (!ids.Contains(id))
            return Results.NotFound();
        foreach (var causeId in s.Lvl3.Where(c => ids.Contains(c.ProcessFlowItemId)).Select(c => c.Lvl3FailureCauseId).ToList())
            DeleteLvl3(s, causeId);
        s.ProcessFlow.RemoveAll(p => ids.Contains(p.Id));
        return Results.NoContent();
    }
}
