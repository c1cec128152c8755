// Stand-in for the server's Smart API: parameters and their links to FMEAs.
using System.Security.Claims;
using PelreVio.DTO.Fmea;
using PelreVio.Server.Data;

namespace PelreVio.Server.Api;

public static partial class SmartApiEndpoints
{
    private static void MapParameters(RouteGroupBuilder api)
    {
        api.MapGet("Parameter", (ParameterTypeEnum? type, FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, MemoryStore s) =>
            Linked(s, fmeaId, type).Select(x => x.Parameter.Parameter).ToList());

        api.MapGet("ParameterLink", (ParameterTypeEnum? type, FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, ClaimsPrincipal user, MemoryStore s) =>
        {
            if (type is { } listed)
                s.LastListedParameterType[UserId(user)] = listed;
            return Linked(s, fmeaId, type).Select(x => ToDto(x.Link, x.Parameter)).ToList();
        });
        api.MapPost("ParameterLink", (ParameterLinkDto link, ClaimsPrincipal user, MemoryStore s) =>
        {
            var parameter = s.Parameters.Find(p => p.Parameter.ParameterId == link.ParameterId);
            if (parameter is null)
            {
                if (link.Parameter is null)
                    return Results.BadRequest("The link names no parameter and holds no new one.");
                link.Parameter.ParameterId = s.NextId();
                if (link.Parameter.Visibility == ParameterVisiblityEnum.Invalid)
                    link.Parameter.Visibility = ParameterVisiblityEnum.FMEA;
                var type = s.LastListedParameterType.GetValueOrDefault(UserId(user));
                parameter = Add(s.Parameters, new StoredParameter { Parameter = link.Parameter, Type = type, CompanyId = link.CompanyId, FmeaId = link.FmeaId });
            }
            var stored = Add(s.ParameterLinks, new StoredParameterLink(s.NextId(), parameter.Parameter.ParameterId, link.CompanyId, link.FmeaId, link.IsLinked));
            return Results.Ok(ToDto(stored, parameter));
        });
        api.MapPut("ParameterLink/{id:int}", (int id, ParameterLinkDto link, MemoryStore s) =>
        {
            var index = s.ParameterLinks.FindIndex(l => l.ParameterLinkId == id);
            if (index < 0)
                return Results.NotFound();
            var stored = s.ParameterLinks[index] with { IsLinked = link.IsLinked };
            s.ParameterLinks[index] = stored;
            var parameter = s.Parameters.Find(p => p.Parameter.ParameterId == stored.ParameterId);
            if (parameter is not null && link.Parameter is not null)
            {
                var old = parameter.Parameter;
                parameter.Parameter = new ParameterDto
                {
                    ParameterId = old.ParameterId,
                    Value = link.Parameter.Value,
                    Translation = old.Translation,
                    Symbol = old.Symbol,
                    SymbolTranslation = old.SymbolTranslation,
                    Visibility = link.Parameter.Visibility == ParameterVisiblityEnum.Invalid ? old.Visibility : link.Parameter.Visibility
                };
            }
            return Results.NoContent();
        });
        api.MapDelete("ParameterLink/{id:int}", (int id, bool? deleteParameter, MemoryStore s) =>
        {
            var link = s.ParameterLinks.Find(l => l.ParameterLinkId == id);
            if (link is null)
                return Results.NotFound();
            s.ParameterLinks.Remove(link);
            if (deleteParameter == true)
            {
                s.Parameters.RemoveAll(p => p.Parameter.ParameterId == link.ParameterId);
                s.ParameterLinks.RemoveAll(l => l.ParameterId == link.ParameterId);
            }
            return Results.NoContent();
        });

        api.MapGet("Parameters/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) =>
        {
            List<ParameterDto> Of(ParameterTypeEnum type) => Linked(s, fmeaId, type).Select(x => x.Parameter.Parameter).ToList();
            return new ParameterCollectionDto
            {
                Fmea5M = Of(ParameterTypeEnum.Fmea5M),
                RiskLevel = Of(ParameterTypeEnum.RiskLevel),
                Team = Of(ParameterTypeEnum.Team),
                ProcessTypes = Of(ParameterTypeEnum.ProcessType),
                Status = Of(ParameterTypeEnum.Status),
                LessonsLearndTypes = Of(ParameterTypeEnum.LessonsLearndType),
                SpecialCharacteristics = Of(ParameterTypeEnum.SpecialCharacteristics)
            };
        });
    }

    /// <summary>
    /// The links of the FMEA, each with its parameter, of the given type (all types when null).
    /// </summary>
    private static List<(StoredParameterLink Link, StoredParameter Parameter)> Linked(MemoryStore s, int? fmeaId, ParameterTypeEnum? type) =>
        s.ParameterLinks
            .Where(l => l.FmeaId == fmeaId)
            .Join(s.Parameters, l => l.ParameterId, p => p.Parameter.ParameterId, (l, p) => (l, p))
            .Where(x => type is null || x.p.Type == type)
            .ToList();

    private static ParameterLinkDto ToDto(StoredParameterLink link, StoredParameter parameter) => new()
    {
        ParameterLinkId = link.ParameterLinkId,
        ParameterId = link.ParameterId,
        Parameter = parameter.Parameter,
        CompanyId = link.CompanyId,
        FmeaId = link.FmeaId,
        IsLinked = link.IsLinked
    };
}
