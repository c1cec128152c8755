// The class of ISmartAPI: every operation is one HTTP call under "api/", resolved against the
// HttpClient's BaseAddress. The server stand-in (stubs/PelreVio.Server/Api) maps exactly these paths.
using System.Globalization;
using System.Net.Http.Json;
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;

namespace PelreVio.Client;

public partial class SmartAPI : ISmartAPI
{
    /// <summary>
    /// This is the only client the calls use. Its BaseAddress completes each relative path, and its
    /// default request headers go out with every request this class sends.
    /// </summary>
    private readonly HttpClient _httpClient;

    /// <summary>
    /// The client is stored as given, with no check. A null client fails only at the first request.
    /// A client without a BaseAddress cannot resolve the relative paths, so every call throws an
    /// InvalidOperationException instead of sending.
    /// </summary>
    public SmartAPI(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    // FmeaAction
    public Task<ICollection<ActionDto>> FmeaActionByFmeaIdAsync(int fmeaId) => FmeaActionByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Reads every action of one FMEA. The id is written straight into the path, so 12 requests
    /// "api/FmeaAction/ByFmeaId/12", and a 2xx answer is read as a JSON array. Each overload
    /// without a token in this class passes CancellationToken.None, so a call made through it
    /// cannot be cancelled.
    /// </summary>
    public Task<ICollection<ActionDto>> FmeaActionByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<ActionDto>>(HttpMethod.Get, $"api/FmeaAction/ByFmeaId/{fmeaId}", null, cancellationToken);
    /// <summary>
    /// This is the batch form of the lookup above: many FMEA ids in one request instead of one call
    /// per id.
    /// </summary>
    public Task<ICollection<ActionDto>> FmeaActionsByFmeaIdsAsync(IEnumerable<int> fmeaIds) => FmeaActionsByFmeaIdsAsync(fmeaIds, CancellationToken.None);
    /// <summary>
    /// The ids travel as a JSON array in the body of a POST rather than in the address, so a long
    /// list needs no query string. Ids 3 and 7 go out as [3,7]. An empty list still sends [],
    /// because only a null body is left off.
    /// </summary>
    public Task<ICollection<ActionDto>> FmeaActionsByFmeaIdsAsync(IEnumerable<int> fmeaIds, CancellationToken cancellationToken) => SendAsync<ICollection<ActionDto>>(HttpMethod.Post, "api/FmeaAction/ByFmeaIds", fmeaIds, cancellationToken);
    public Task<ICollection<ActionDto>> FmeaActionByLvl3IdAsync(int lvl3Id) => FmeaActionByLvl3IdAsync(lvl3Id, CancellationToken.None);
    /// <summary>
    /// Same shape as the FMEA lookup, keyed on a level-3 id: 5 gives "api/FmeaAction/ByLvl3Id/5".
    /// The id is not checked, so 0 is sent as it is.
    /// </summary>
    public Task<ICollection<ActionDto>> FmeaActionByLvl3IdAsync(int lvl3Id, CancellationToken cancellationToken) => SendAsync<ICollection<ActionDto>>(HttpMethod.Get, $"api/FmeaAction/ByLvl3Id/{lvl3Id}", null, cancellationToken);
    public Task<ActionDto> FmeaActionGETAsync(int id) => FmeaActionGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads a single action. If the server answers 404, the caller gets a SmartApiException with
    /// StatusCode 404 rather than a null result.
    /// </summary>
    public Task<ActionDto> FmeaActionGETAsync(int id, CancellationToken cancellationToken) => SendAsync<ActionDto>(HttpMethod.Get, $"api/FmeaAction/{id}", null, cancellationToken);
    public Task FmeaActionPUTAsync(int id, ActionDto body) => FmeaActionPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Sends the id in the path and the whole DTO as the body. Nothing here compares the id with
    /// the body's own fields. On success only the status counts, and any content in the answer is
    /// dropped unread.
    /// </summary>
    public Task FmeaActionPUTAsync(int id, ActionDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/FmeaAction/{id}", body, cancellationToken);
    public Task FmeaActionDELETEAsync(int id) => FmeaActionDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// A delete sends no body. Any 2xx status counts as success, and the response is disposed
    /// without being read.
    /// </summary>
    public Task FmeaActionDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/FmeaAction/{id}", null, cancellationToken);
    public Task<ActionDto> FmeaActionPOSTAsync(ActionDto body) => FmeaActionPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates an action. The DTO is serialized by its runtime type, and the answer is read back as
    /// a new ActionDto instance. The object passed in is not updated, so whatever the server filled
    /// in is only in the returned one.
    /// </summary>
    public Task<ActionDto> FmeaActionPOSTAsync(ActionDto body, CancellationToken cancellationToken) => SendAsync<ActionDto>(HttpMethod.Post, "api/FmeaAction", body, cancellationToken);

    // Company
    public Task<ICollection<CompanyDto>> CompanyAllAsync() => CompanyAllAsync(CancellationToken.None);
    /// <summary>
    /// A GET on the bare collection path. The JSON array is turned into the collection the caller
    /// sees. If the answer's body is JSON null, the result is null despite the non-nullable
    /// signature.
    /// </summary>
    public Task<ICollection<CompanyDto>> CompanyAllAsync(CancellationToken cancellationToken) => SendAsync<ICollection<CompanyDto>>(HttpMethod.Get, "api/Company", null, cancellationToken);
    public Task<CompanyDto> CompanyPOSTAsync(CompanyDto body) => CompanyPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// This shares its path with the list call above. Only the method, POST instead of GET, and the
    /// body tell the two requests apart.
    /// </summary>
    public Task<CompanyDto> CompanyPOSTAsync(CompanyDto body, CancellationToken cancellationToken) => SendAsync<CompanyDto>(HttpMethod.Post, "api/Company", body, cancellationToken);
    public Task<CompanyDto> CompanyGETAsync(int id) => CompanyGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one company by its numeric id. A failing status throws SmartApiException, as in every
    /// call here.
    /// </summary>
    public Task<CompanyDto> CompanyGETAsync(int id, CancellationToken cancellationToken) => SendAsync<CompanyDto>(HttpMethod.Get, $"api/Company/{id}", null, cancellationToken);
    public Task CompanyPUTAsync(int id, CompanyDto body) => CompanyPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates a company. The returned task carries no value, so the caller learns the outcome only
    /// by whether it throws.
    /// </summary>
    public Task CompanyPUTAsync(int id, CompanyDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/Company/{id}", body, cancellationToken);
    public Task CompanyDELETEAsync(int id) => CompanyDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes a company by id. Nothing is read back on success.
    /// </summary>
    public Task CompanyDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/Company/{id}", null, cancellationToken);
    public Task<ICollection<CompanyDto>> CompaniesByIdsAsync(IEnumerable<int> body) => CompaniesByIdsAsync(body, CancellationToken.None);
    /// <summary>
    /// A batch fetch with the ids in the JSON body. Duplicates and ordering are sent exactly as the
    /// caller passes them, and nothing here pairs the companies returned with the ids asked for.
    /// </summary>
    public Task<ICollection<CompanyDto>> CompaniesByIdsAsync(IEnumerable<int> body, CancellationToken cancellationToken) => SendAsync<ICollection<CompanyDto>>(HttpMethod.Post, "api/Company/ByIds", body, cancellationToken);

    // ControlPlan
    public Task<ControlPlanCollectionDto> ControlPlanParametersAsync(FmeaModeEnum? fmeaType, int? fmeaId, int? companyId) => ControlPlanParametersAsync(fmeaType, fmeaId, companyId, CancellationToken.None);
    /// <summary>
    /// Builds the query from whichever filters are set. With only fmeaId 4 the path is
    /// "api/ControlPlan/Parameters?fmeaId=4"; with all three null it is the bare path. An enum
    /// filter is sent as its number, not its name.
    /// </summary>
    public Task<ControlPlanCollectionDto> ControlPlanParametersAsync(FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, CancellationToken cancellationToken) =>
        SendAsync<ControlPlanCollectionDto>(HttpMethod.Get, "api/ControlPlan/Parameters" + Query(("fmeaType", fmeaType), ("fmeaId", fmeaId), ("companyId", companyId)), null, cancellationToken);

    // Fmea
    public Task<ICollection<FmeaDto>> FmeaAllAsync() => FmeaAllAsync(CancellationToken.None);
    /// <summary>
    /// Fetches the whole FMEA list in one GET. The request carries no paging or filter arguments,
    /// so the caller receives the full array in a single answer.
    /// </summary>
    public Task<ICollection<FmeaDto>> FmeaAllAsync(CancellationToken cancellationToken) => SendAsync<ICollection<FmeaDto>>(HttpMethod.Get, "api/Fmea", null, cancellationToken);
    public Task<FmeaDto> FmeaPOSTAsync(FmeaDto body) => FmeaPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates an FMEA. The answer is deserialized into a new FmeaDto, separate from the body that
    /// was sent.
    /// </summary>
    public Task<FmeaDto> FmeaPOSTAsync(FmeaDto body, CancellationToken cancellationToken) => SendAsync<FmeaDto>(HttpMethod.Post, "api/Fmea", body, cancellationToken);
    public Task<FmeaDto> FmeaGETAsync(int id) => FmeaGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one FMEA by id. The answer must be a JSON object that fits FmeaDto, or the read
    /// throws.
    /// </summary>
    public Task<FmeaDto> FmeaGETAsync(int id, CancellationToken cancellationToken) => SendAsync<FmeaDto>(HttpMethod.Get, $"api/Fmea/{id}", null, cancellationToken);
    public Task FmeaPUTAsync(int id, FmeaDto body) => FmeaPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates an FMEA. As with every update here, the response content is ignored once the status
    /// is 2xx.
    /// </summary>
    public Task FmeaPUTAsync(int id, FmeaDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/Fmea/{id}", body, cancellationToken);
    public Task FmeaDELETEAsync(int id) => FmeaDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes an FMEA by id. Failure shows only as SmartApiException, because the task has no
    /// result.
    /// </summary>
    public Task FmeaDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/Fmea/{id}", null, cancellationToken);

    // FmeaForm
    public Task<ICollection<FmeaFormLineDto>> FmeaFormGETAsync(int fmeaId) => FmeaFormGETAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Reads the form lines of one FMEA with a GET. The POST below uses the same path and differs
    /// only by method and body.
    /// </summary>
    public Task<ICollection<FmeaFormLineDto>> FmeaFormGETAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<FmeaFormLineDto>>(HttpMethod.Get, $"api/FmeaForm/{fmeaId}", null, cancellationToken);
    /// <summary>
    /// Unlike most POSTs here, this one needs an id as well as a body.
    /// </summary>
    public Task<ICollection<FmeaFormLineDto>> FmeaFormPOSTAsync(int fmeaId, FmeaFormParameter body) => FmeaFormPOSTAsync(fmeaId, body, CancellationToken.None);
    /// <summary>
    /// Posts a FmeaFormParameter for one FMEA and receives form lines back. The call sends an
    /// argument object and returns data, with the id in the path and the parameter in the JSON
    /// body.
    /// </summary>
    public Task<ICollection<FmeaFormLineDto>> FmeaFormPOSTAsync(int fmeaId, FmeaFormParameter body, CancellationToken cancellationToken) => SendAsync<ICollection<FmeaFormLineDto>>(HttpMethod.Post, $"api/FmeaForm/{fmeaId}", body, cancellationToken);

    // LoginLog
    public Task<ICollection<LoginLogDto>> LoginLogAsync(string userId) => LoginLogAsync(userId, CancellationToken.None);
    /// <summary>
    /// The user id is a string, so Uri.EscapeDataString keeps it a single path segment: "a/b c"
    /// becomes "a%2Fb%20c". A null id throws ArgumentNullException before any request leaves.
    /// </summary>
    public Task<ICollection<LoginLogDto>> LoginLogAsync(string userId, CancellationToken cancellationToken) => SendAsync<ICollection<LoginLogDto>>(HttpMethod.Get, $"api/LoginLog/{Uri.EscapeDataString(userId)}", null, cancellationToken);

    // Lvl1FailureEffect
    public Task<ICollection<Lvl1FailureEffectDto>> Lvl1FailureEffectByFmeaIdAsync(int fmeaId) => Lvl1FailureEffectByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Lists the level-1 failure effects of an FMEA. Level 2 below has the same five calls, each
    /// with its own DTO.
    /// </summary>
    public Task<ICollection<Lvl1FailureEffectDto>> Lvl1FailureEffectByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<Lvl1FailureEffectDto>>(HttpMethod.Get, $"api/Lvl1FailureEffect/ByFmeaId/{fmeaId}", null, cancellationToken);
    public Task<Lvl1FailureEffectDto> Lvl1FailureEffectGETAsync(int lvl1FailureEffectId) => Lvl1FailureEffectGETAsync(lvl1FailureEffectId, CancellationToken.None);
    /// <summary>
    /// Reads one level-1 effect by its own id, not by FMEA.
    /// </summary>
    public Task<Lvl1FailureEffectDto> Lvl1FailureEffectGETAsync(int lvl1FailureEffectId, CancellationToken cancellationToken) => SendAsync<Lvl1FailureEffectDto>(HttpMethod.Get, $"api/Lvl1FailureEffect/{lvl1FailureEffectId}", null, cancellationToken);
    public Task Lvl1FailureEffectPUTAsync(int lvl1FailureEffectId, Lvl1FailureEffectDto body) => Lvl1FailureEffectPUTAsync(lvl1FailureEffectId, body, CancellationToken.None);
    /// <summary>
    /// Update returns nothing, unlike create, so the DTO the caller holds is not refreshed from the
    /// server.
    /// </summary>
    public Task Lvl1FailureEffectPUTAsync(int lvl1FailureEffectId, Lvl1FailureEffectDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/Lvl1FailureEffect/{lvl1FailureEffectId}", body, cancellationToken);
    public Task<Lvl1FailureEffectDto> Lvl1FailureEffectPOSTAsync(Lvl1FailureEffectDto body) => Lvl1FailureEffectPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates an effect. The returned DTO is read from the answer, and the body that was sent is
    /// left untouched.
    /// </summary>
    public Task<Lvl1FailureEffectDto> Lvl1FailureEffectPOSTAsync(Lvl1FailureEffectDto body, CancellationToken cancellationToken) => SendAsync<Lvl1FailureEffectDto>(HttpMethod.Post, "api/Lvl1FailureEffect", body, cancellationToken);
    public Task Lvl1FailureEffectDELETEAsync(int id) => Lvl1FailureEffectDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes an effect by id. On success the answer is never read.
    /// </summary>
    public Task Lvl1FailureEffectDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/Lvl1FailureEffect/{id}", null, cancellationToken);

    // Lvl2FailureMode
    public Task<ICollection<Lvl2FailureModeDto>> Lvl2FailureModeByFmeaIdAsync(int fmeaId) => Lvl2FailureModeByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// The level-2 counterpart of the level-1 list above. The FMEA id in the path selects the
    /// records.
    /// </summary>
    public Task<ICollection<Lvl2FailureModeDto>> Lvl2FailureModeByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<Lvl2FailureModeDto>>(HttpMethod.Get, $"api/Lvl2FailureMode/ByFmeaId/{fmeaId}", null, cancellationToken);
    public Task<Lvl2FailureModeDto> Lvl2FailureModeGETAsync(int lvl2FailureModeId) => Lvl2FailureModeGETAsync(lvl2FailureModeId, CancellationToken.None);
    /// <summary>
    /// Reads one failure mode by its own id.
    /// </summary>
    public Task<Lvl2FailureModeDto> Lvl2FailureModeGETAsync(int lvl2FailureModeId, CancellationToken cancellationToken) => SendAsync<Lvl2FailureModeDto>(HttpMethod.Get, $"api/Lvl2FailureMode/{lvl2FailureModeId}", null, cancellationToken);
    public Task Lvl2FailureModePUTAsync(int lvl2FailureModeId, Lvl2FailureModeDto body) => Lvl2FailureModePUTAsync(lvl2FailureModeId, body, CancellationToken.None);
    /// <summary>
    /// Sends the full failure-mode DTO as the new state for that id.
    /// </summary>
    public Task Lvl2FailureModePUTAsync(int lvl2FailureModeId, Lvl2FailureModeDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/Lvl2FailureMode/{lvl2FailureModeId}", body, cancellationToken);
    public Task<Lvl2FailureModeDto> Lvl2FailureModePOSTAsync(Lvl2FailureModeDto body) => Lvl2FailureModePOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a failure mode and returns the server's version of it.
    /// </summary>
    public Task<Lvl2FailureModeDto> Lvl2FailureModePOSTAsync(Lvl2FailureModeDto body, CancellationToken cancellationToken) => SendAsync<Lvl2FailureModeDto>(HttpMethod.Post, "api/Lvl2FailureMode", body, cancellationToken);
    public Task Lvl2FailureModeDELETEAsync(int id) => Lvl2FailureModeDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes a failure mode by id.
    /// </summary>
    public Task Lvl2FailureModeDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/Lvl2FailureMode/{id}", null, cancellationToken);

    // Lvl3FailureCause
    public Task<ICollection<Lvl3FailureCauseDto>> Lvl3FailureCauseByFmeaIdAsync(int fmeaId) => Lvl3FailureCauseByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Lists the level-3 failure causes of one FMEA, read as a JSON array.
    /// </summary>
    public Task<ICollection<Lvl3FailureCauseDto>> Lvl3FailureCauseByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<Lvl3FailureCauseDto>>(HttpMethod.Get, $"api/Lvl3FailureCause/ByFmeaId/{fmeaId}", null, cancellationToken);
    public Task<ICollection<Lvl3FailureCauseDto>> Lvl3FailureCausesByFmeaIdsAsync(IEnumerable<int> fmeaIds) => Lvl3FailureCausesByFmeaIdsAsync(fmeaIds, CancellationToken.None);
    /// <summary>
    /// Many FMEAs in one POST. The ids go out as a JSON array, so [1,2] asks for both in a single
    /// request.
    /// </summary>
    public Task<ICollection<Lvl3FailureCauseDto>> Lvl3FailureCausesByFmeaIdsAsync(IEnumerable<int> fmeaIds, CancellationToken cancellationToken) => SendAsync<ICollection<Lvl3FailureCauseDto>>(HttpMethod.Post, "api/Lvl3FailureCause/ByFmeaIds", fmeaIds, cancellationToken);
    public Task<ICollection<Lvl3FailureCauseSeverityDto>> Lvl3FailureCauseHighestLvl1SeverityAsync(IEnumerable<int> lvl3Ids) => Lvl3FailureCauseHighestLvl1SeverityAsync(lvl3Ids, CancellationToken.None);
    /// <summary>
    /// Posts level-3 ids as a JSON array and reads back a list of severity DTOs. The count and
    /// order of the results come from the answer, and nothing here matches them to the ids sent.
    /// </summary>
    public Task<ICollection<Lvl3FailureCauseSeverityDto>> Lvl3FailureCauseHighestLvl1SeverityAsync(IEnumerable<int> lvl3Ids, CancellationToken cancellationToken) => SendAsync<ICollection<Lvl3FailureCauseSeverityDto>>(HttpMethod.Post, "api/Lvl3FailureCause/HighestLvl1Severity", lvl3Ids, cancellationToken);
    public Task<Lvl3FailureCauseDto> Lvl3FailureCauseGETAsync(int id) => Lvl3FailureCauseGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one failure cause by id.
    /// </summary>
    public Task<Lvl3FailureCauseDto> Lvl3FailureCauseGETAsync(int id, CancellationToken cancellationToken) => SendAsync<Lvl3FailureCauseDto>(HttpMethod.Get, $"api/Lvl3FailureCause/{id}", null, cancellationToken);
    public Task Lvl3FailureCausePUTAsync(int id, Lvl3FailureCauseDto body) => Lvl3FailureCausePUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Replaces one failure cause with the DTO given.
    /// </summary>
    public Task Lvl3FailureCausePUTAsync(int id, Lvl3FailureCauseDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/Lvl3FailureCause/{id}", body, cancellationToken);
    public Task Lvl3FailureCauseDELETEAsync(int id) => Lvl3FailureCauseDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes a failure cause by id.
    /// </summary>
    public Task Lvl3FailureCauseDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/Lvl3FailureCause/{id}", null, cancellationToken);
    public Task<Lvl3FailureCauseDto> Lvl3FailureCausePOSTAsync(Lvl3FailureCauseDto body) => Lvl3FailureCausePOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a failure cause and returns the deserialized answer.
    /// </summary>
    public Task<Lvl3FailureCauseDto> Lvl3FailureCausePOSTAsync(Lvl3FailureCauseDto body, CancellationToken cancellationToken) => SendAsync<Lvl3FailureCauseDto>(HttpMethod.Post, "api/Lvl3FailureCause", body, cancellationToken);

    // MasterData
    public Task<FmeaMasterDataDto> MasterDataByFmeaIdAsync(int fmeaId) => MasterDataByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Returns a single object, not a list, for an FMEA id. A JSON array in the answer would fail
    /// to deserialize.
    /// </summary>
    public Task<FmeaMasterDataDto> MasterDataByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<FmeaMasterDataDto>(HttpMethod.Get, $"api/MasterData/ByFmeaId/{fmeaId}", null, cancellationToken);
    public Task<FmeaMasterDataDto> MasterDataGETAsync(int masterDataId) => MasterDataGETAsync(masterDataId, CancellationToken.None);
    /// <summary>
    /// Reads master data by its own id rather than through the FMEA.
    /// </summary>
    public Task<FmeaMasterDataDto> MasterDataGETAsync(int masterDataId, CancellationToken cancellationToken) => SendAsync<FmeaMasterDataDto>(HttpMethod.Get, $"api/MasterData/{masterDataId}", null, cancellationToken);
    public Task MasterDataPUTAsync(int masterDataId, FmeaMasterDataDto body) => MasterDataPUTAsync(masterDataId, body, CancellationToken.None);
    /// <summary>
    /// Updates master data. Nothing from the answer is read on success.
    /// </summary>
    public Task MasterDataPUTAsync(int masterDataId, FmeaMasterDataDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/MasterData/{masterDataId}", body, cancellationToken);

    // MaxPermission
    public Task<ICollection<MaxPermission>> MaxPermissionAsync() => MaxPermissionAsync(CancellationToken.None);
    /// <summary>
    /// The request has no path id and no query, so nothing in the address selects what the server
    /// returns.
    /// </summary>
    public Task<ICollection<MaxPermission>> MaxPermissionAsync(CancellationToken cancellationToken) => SendAsync<ICollection<MaxPermission>>(HttpMethod.Get, "api/MaxPermission", null, cancellationToken);

    // MDInterface
    public Task<ICollection<FmeaMDInterfaceDto>> MDInterfaceGETByMasterDataIdAsync(int masterDataId) => MDInterfaceGETByMasterDataIdAsync(masterDataId, CancellationToken.None);
    /// <summary>
    /// Lists interface entries filtered by a master-data id given in the path.
    /// </summary>
    public Task<ICollection<FmeaMDInterfaceDto>> MDInterfaceGETByMasterDataIdAsync(int masterDataId, CancellationToken cancellationToken) => SendAsync<ICollection<FmeaMDInterfaceDto>>(HttpMethod.Get, $"api/MDInterface/ByMasterDataId/{masterDataId}", null, cancellationToken);
    public Task<FmeaMDInterfaceDto> MDInterfaceGETAsync(int id) => MDInterfaceGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one interface entry by id.
    /// </summary>
    public Task<FmeaMDInterfaceDto> MDInterfaceGETAsync(int id, CancellationToken cancellationToken) => SendAsync<FmeaMDInterfaceDto>(HttpMethod.Get, $"api/MDInterface/{id}", null, cancellationToken);
    public Task MDInterfacePUTAsync(int id, FmeaMDInterfaceDto body) => MDInterfacePUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one interface entry. The answer's content is dropped.
    /// </summary>
    public Task MDInterfacePUTAsync(int id, FmeaMDInterfaceDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/MDInterface/{id}", body, cancellationToken);
    public Task MDInterfaceDELETEAsync(int id) => MDInterfaceDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one interface entry.
    /// </summary>
    public Task MDInterfaceDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/MDInterface/{id}", null, cancellationToken);
    public Task<FmeaMDInterfaceDto> MDInterfacePOSTAsync(FmeaMDInterfaceDto body) => MDInterfacePOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates an interface entry and returns the server's copy of it.
    /// </summary>
    public Task<FmeaMDInterfaceDto> MDInterfacePOSTAsync(FmeaMDInterfaceDto body, CancellationToken cancellationToken) => SendAsync<FmeaMDInterfaceDto>(HttpMethod.Post, "api/MDInterface", body, cancellationToken);

    // MDLegalARegulatoryReq
    public Task<ICollection<FmeaMDLegalReqDto>> MDLegalARegulatoryReqByMasterDataIdAsync(int masterDataId) => MDLegalARegulatoryReqByMasterDataIdAsync(masterDataId, CancellationToken.None);
    /// <summary>
    /// Lists legal and regulatory requirement entries for one master-data id.
    /// </summary>
    public Task<ICollection<FmeaMDLegalReqDto>> MDLegalARegulatoryReqByMasterDataIdAsync(int masterDataId, CancellationToken cancellationToken) => SendAsync<ICollection<FmeaMDLegalReqDto>>(HttpMethod.Get, $"api/MDLegalARegulatoryReq/ByMasterDataId/{masterDataId}", null, cancellationToken);
    public Task<FmeaMDLegalReqDto> MDLegalARegulatoryReqGETAsync(int id) => MDLegalARegulatoryReqGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one requirement entry by id.
    /// </summary>
    public Task<FmeaMDLegalReqDto> MDLegalARegulatoryReqGETAsync(int id, CancellationToken cancellationToken) => SendAsync<FmeaMDLegalReqDto>(HttpMethod.Get, $"api/MDLegalARegulatoryReq/{id}", null, cancellationToken);
    public Task MDLegalARegulatoryReqPUTAsync(int id, FmeaMDLegalReqDto body) => MDLegalARegulatoryReqPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one requirement entry with the DTO given.
    /// </summary>
    public Task MDLegalARegulatoryReqPUTAsync(int id, FmeaMDLegalReqDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/MDLegalARegulatoryReq/{id}", body, cancellationToken);
    public Task MDLegalARegulatoryReqDELETEAsync(int id) => MDLegalARegulatoryReqDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one requirement entry.
    /// </summary>
    public Task MDLegalARegulatoryReqDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/MDLegalARegulatoryReq/{id}", null, cancellationToken);
    public Task<FmeaMDLegalReqDto> MDLegalARegulatoryReqPOSTAsync(FmeaMDLegalReqDto body) => MDLegalARegulatoryReqPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a requirement entry. The returned object is separate from the one that was sent.
    /// </summary>
    public Task<FmeaMDLegalReqDto> MDLegalARegulatoryReqPOSTAsync(FmeaMDLegalReqDto body, CancellationToken cancellationToken) => SendAsync<FmeaMDLegalReqDto>(HttpMethod.Post, "api/MDLegalARegulatoryReq", body, cancellationToken);

    // LLComparableProductItem
    public Task<ICollection<FmeaMDLLComparableProductsItemDto>> LLComparableProductItemGETByMasterDataIdAsync(int masterDataId, LessonsLearnedTypeEnum type) => LLComparableProductItemGETByMasterDataIdAsync(masterDataId, type, CancellationToken.None);
    /// <summary>
    /// Combines a path id with a type filter. Because type is not nullable, the query is always
    /// present: master data 9 with a type whose value is 1 gives
    /// "api/LLComparableProductItem/ByMasterDataId/9?type=1".
    /// </summary>
    public Task<ICollection<FmeaMDLLComparableProductsItemDto>> LLComparableProductItemGETByMasterDataIdAsync(int masterDataId, LessonsLearnedTypeEnum type, CancellationToken cancellationToken) =>
        SendAsync<ICollection<FmeaMDLLComparableProductsItemDto>>(HttpMethod.Get, $"api/LLComparableProductItem/ByMasterDataId/{masterDataId}" + Query(("type", type)), null, cancellationToken);
    public Task<int> LLComparableProductItemCountByMDIdAndTypeAsync(int masterDataId, LessonsLearnedTypeEnum type) => LLComparableProductItemCountByMDIdAndTypeAsync(masterDataId, type, CancellationToken.None);
    /// <summary>
    /// Reads a bare JSON number as the count, so an answer of 3 gives 3. It uses the same
    /// path-plus-type shape as the list call.
    /// </summary>
    public Task<int> LLComparableProductItemCountByMDIdAndTypeAsync(int masterDataId, LessonsLearnedTypeEnum type, CancellationToken cancellationToken) =>
        SendAsync<int>(HttpMethod.Get, $"api/LLComparableProductItem/CountByMDIdAndType/{masterDataId}" + Query(("type", type)), null, cancellationToken);
    public Task<int> LLComparableProductItemCountByMasterDataIdAsync(int masterDataId) => LLComparableProductItemCountByMasterDataIdAsync(masterDataId, CancellationToken.None);
    /// <summary>
    /// Counts items for one master-data id with no type filter; only the id is sent.
    /// </summary>
    public Task<int> LLComparableProductItemCountByMasterDataIdAsync(int masterDataId, CancellationToken cancellationToken) => SendAsync<int>(HttpMethod.Get, $"api/LLComparableProductItem/CountByMasterDataId/{masterDataId}", null, cancellationToken);

    // MDLLComparableProductItem
    public Task<FmeaMDLLComparableProductsItemDto> MDLLComparableProductItemGETAsync(int id) => MDLLComparableProductItemGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Single-item calls use a path prefix that starts with "MD", unlike the list and count calls
    /// above.
    /// </summary>
    public Task<FmeaMDLLComparableProductsItemDto> MDLLComparableProductItemGETAsync(int id, CancellationToken cancellationToken) => SendAsync<FmeaMDLLComparableProductsItemDto>(HttpMethod.Get, $"api/MDLLComparableProductItem/{id}", null, cancellationToken);
    public Task MDLLComparableProductItemPUTAsync(int id, FmeaMDLLComparableProductsItemDto body) => MDLLComparableProductItemPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one comparable-product item.
    /// </summary>
    public Task MDLLComparableProductItemPUTAsync(int id, FmeaMDLLComparableProductsItemDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/MDLLComparableProductItem/{id}", body, cancellationToken);
    public Task MDLLComparableProductItemDELETEAsync(int id) => MDLLComparableProductItemDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one comparable-product item by id.
    /// </summary>
    public Task MDLLComparableProductItemDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/MDLLComparableProductItem/{id}", null, cancellationToken);
    public Task<FmeaMDLLComparableProductsItemDto> MDLLComparableProductItemPOSTAsync(FmeaMDLLComparableProductsItemDto body) => MDLLComparableProductItemPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a comparable-product item and returns the deserialized answer.
    /// </summary>
    public Task<FmeaMDLLComparableProductsItemDto> MDLLComparableProductItemPOSTAsync(FmeaMDLLComparableProductsItemDto body, CancellationToken cancellationToken) => SendAsync<FmeaMDLLComparableProductsItemDto>(HttpMethod.Post, "api/MDLLComparableProductItem", body, cancellationToken);

    // MDLLComparableProducts
    public Task<ICollection<FmeaMDLLComparableProductsDto>> MDLLComparableProductsGETByMasterDataIdAsync(int masterDataId) => MDLLComparableProductsGETByMasterDataIdAsync(masterDataId, CancellationToken.None);
    /// <summary>
    /// Lists the comparable-products records for one master-data id.
    /// </summary>
    public Task<ICollection<FmeaMDLLComparableProductsDto>> MDLLComparableProductsGETByMasterDataIdAsync(int masterDataId, CancellationToken cancellationToken) => SendAsync<ICollection<FmeaMDLLComparableProductsDto>>(HttpMethod.Get, $"api/MDLLComparableProducts/ByMasterDataId/{masterDataId}", null, cancellationToken);
    public Task<FmeaMDLLComparableProductsDto> MDLLComparableProductsGETAsync(int id) => MDLLComparableProductsGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one comparable-products record.
    /// </summary>
    public Task<FmeaMDLLComparableProductsDto> MDLLComparableProductsGETAsync(int id, CancellationToken cancellationToken) => SendAsync<FmeaMDLLComparableProductsDto>(HttpMethod.Get, $"api/MDLLComparableProducts/{id}", null, cancellationToken);
    public Task MDLLComparableProductsPUTAsync(int id, FmeaMDLLComparableProductsDto body) => MDLLComparableProductsPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one comparable-products record. Only the status is checked.
    /// </summary>
    public Task MDLLComparableProductsPUTAsync(int id, FmeaMDLLComparableProductsDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/MDLLComparableProducts/{id}", body, cancellationToken);
    public Task MDLLComparableProductsDELETEAsync(int id) => MDLLComparableProductsDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one comparable-products record.
    /// </summary>
    public Task MDLLComparableProductsDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/MDLLComparableProducts/{id}", null, cancellationToken);
    public Task<FmeaMDLLComparableProductsDto> MDLLComparableProductsPOSTAsync(FmeaMDLLComparableProductsDto body) => MDLLComparableProductsPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a comparable-products record and returns the server's version.
    /// </summary>
    public Task<FmeaMDLLComparableProductsDto> MDLLComparableProductsPOSTAsync(FmeaMDLLComparableProductsDto body, CancellationToken cancellationToken) => SendAsync<FmeaMDLLComparableProductsDto>(HttpMethod.Post, "api/MDLLComparableProducts", body, cancellationToken);

    // MDResource
    public Task<ICollection<FmeaMDResourceDto>> MDResourceByMasterDataIdAsync(int masterDataId) => MDResourceByMasterDataIdAsync(masterDataId, CancellationToken.None);
    /// <summary>
    /// Lists resource entries for one master-data id.
    /// </summary>
    public Task<ICollection<FmeaMDResourceDto>> MDResourceByMasterDataIdAsync(int masterDataId, CancellationToken cancellationToken) => SendAsync<ICollection<FmeaMDResourceDto>>(HttpMethod.Get, $"api/MDResource/ByMasterDataId/{masterDataId}", null, cancellationToken);
    public Task<FmeaMDResourceDto> MDResourceGETAsync(int id) => MDResourceGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one resource entry by id.
    /// </summary>
    public Task<FmeaMDResourceDto> MDResourceGETAsync(int id, CancellationToken cancellationToken) => SendAsync<FmeaMDResourceDto>(HttpMethod.Get, $"api/MDResource/{id}", null, cancellationToken);
    public Task MDResourcePUTAsync(int id, FmeaMDResourceDto body) => MDResourcePUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one resource entry.
    /// </summary>
    public Task MDResourcePUTAsync(int id, FmeaMDResourceDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/MDResource/{id}", body, cancellationToken);
    public Task MDResourceDELETEAsync(int id) => MDResourceDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one resource entry.
    /// </summary>
    public Task MDResourceDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/MDResource/{id}", null, cancellationToken);
    public Task<FmeaMDResourceDto> MDResourcePOSTAsync(FmeaMDResourceDto body) => MDResourcePOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a resource entry. The answer becomes the returned DTO.
    /// </summary>
    public Task<FmeaMDResourceDto> MDResourcePOSTAsync(FmeaMDResourceDto body, CancellationToken cancellationToken) => SendAsync<FmeaMDResourceDto>(HttpMethod.Post, "api/MDResource", body, cancellationToken);

    // MDSpecialCharacteristic
    public Task<ICollection<FmeaMDSpecialCharacteristicDto>> MDSpecialCharacteristicByMasterDataIdAsync(int masterDataId) => MDSpecialCharacteristicByMasterDataIdAsync(masterDataId, CancellationToken.None);
    /// <summary>
    /// Lists special-characteristic entries for one master-data id.
    /// </summary>
    public Task<ICollection<FmeaMDSpecialCharacteristicDto>> MDSpecialCharacteristicByMasterDataIdAsync(int masterDataId, CancellationToken cancellationToken) => SendAsync<ICollection<FmeaMDSpecialCharacteristicDto>>(HttpMethod.Get, $"api/MDSpecialCharacteristic/ByMasterDataId/{masterDataId}", null, cancellationToken);
    public Task<FmeaMDSpecialCharacteristicDto> MDSpecialCharacteristicGETAsync(int id) => MDSpecialCharacteristicGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one special-characteristic entry.
    /// </summary>
    public Task<FmeaMDSpecialCharacteristicDto> MDSpecialCharacteristicGETAsync(int id, CancellationToken cancellationToken) => SendAsync<FmeaMDSpecialCharacteristicDto>(HttpMethod.Get, $"api/MDSpecialCharacteristic/{id}", null, cancellationToken);
    public Task MDSpecialCharacteristicPUTAsync(int id, FmeaMDSpecialCharacteristicDto body) => MDSpecialCharacteristicPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one special-characteristic entry.
    /// </summary>
    public Task MDSpecialCharacteristicPUTAsync(int id, FmeaMDSpecialCharacteristicDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/MDSpecialCharacteristic/{id}", body, cancellationToken);
    public Task MDSpecialCharacteristicDELETEAsync(int id) => MDSpecialCharacteristicDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one special-characteristic entry.
    /// </summary>
    public Task MDSpecialCharacteristicDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/MDSpecialCharacteristic/{id}", null, cancellationToken);
    public Task<FmeaMDSpecialCharacteristicDto> MDSpecialCharacteristicPOSTAsync(FmeaMDSpecialCharacteristicDto body) => MDSpecialCharacteristicPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a special-characteristic entry and returns it as the server sent it back.
    /// </summary>
    public Task<FmeaMDSpecialCharacteristicDto> MDSpecialCharacteristicPOSTAsync(FmeaMDSpecialCharacteristicDto body, CancellationToken cancellationToken) => SendAsync<FmeaMDSpecialCharacteristicDto>(HttpMethod.Post, "api/MDSpecialCharacteristic", body, cancellationToken);

    // NetworkLvl1Lvl2
    public Task<ICollection<NetworkLvl1Lvl2Dto>> NetworkLvl1Lvl2ByFmeaIdAsync(int fmeaId) => NetworkLvl1Lvl2ByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Fetches the level-1 to level-2 network records of one FMEA as a JSON array.
    /// </summary>
    public Task<ICollection<NetworkLvl1Lvl2Dto>> NetworkLvl1Lvl2ByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<NetworkLvl1Lvl2Dto>>(HttpMethod.Get, $"api/NetworkLvl1Lvl2/ByFmeaId/{fmeaId}", null, cancellationToken);
    public Task<NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2GETAsync(int id) => NetworkLvl1Lvl2GETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one such record by its own id.
    /// </summary>
    public Task<NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2GETAsync(int id, CancellationToken cancellationToken) => SendAsync<NetworkLvl1Lvl2Dto>(HttpMethod.Get, $"api/NetworkLvl1Lvl2/{id}", null, cancellationToken);
    public Task NetworkLvl1Lvl2PUTAsync(int id, NetworkLvl1Lvl2Dto body) => NetworkLvl1Lvl2PUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates that record. The answer's body is never read on success.
    /// </summary>
    public Task NetworkLvl1Lvl2PUTAsync(int id, NetworkLvl1Lvl2Dto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/NetworkLvl1Lvl2/{id}", body, cancellationToken);
    public Task NetworkLvl1Lvl2DELETEAsync(int id) => NetworkLvl1Lvl2DELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one network record.
    /// </summary>
    public Task NetworkLvl1Lvl2DELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/NetworkLvl1Lvl2/{id}", null, cancellationToken);
    public Task<NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2POSTAsync(NetworkLvl1Lvl2Dto body) => NetworkLvl1Lvl2POSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a network record and returns the deserialized answer.
    /// </summary>
    public Task<NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2POSTAsync(NetworkLvl1Lvl2Dto body, CancellationToken cancellationToken) => SendAsync<NetworkLvl1Lvl2Dto>(HttpMethod.Post, "api/NetworkLvl1Lvl2", body, cancellationToken);

    // NetworkLvl2Lvl3
    public Task<ICollection<NetworkLvl2Lvl3Dto>> NetworkLvl2Lvl3ByFmeaIdAsync(int fmeaId) => NetworkLvl2Lvl3ByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Same calls for the level-2 to level-3 records, keyed on the FMEA id.
    /// </summary>
    public Task<ICollection<NetworkLvl2Lvl3Dto>> NetworkLvl2Lvl3ByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<NetworkLvl2Lvl3Dto>>(HttpMethod.Get, $"api/NetworkLvl2Lvl3/ByFmeaId/{fmeaId}", null, cancellationToken);
    public Task<NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3GETAsync(int id) => NetworkLvl2Lvl3GETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one level-2 to level-3 record.
    /// </summary>
    public Task<NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3GETAsync(int id, CancellationToken cancellationToken) => SendAsync<NetworkLvl2Lvl3Dto>(HttpMethod.Get, $"api/NetworkLvl2Lvl3/{id}", null, cancellationToken);
    public Task NetworkLvl2Lvl3PUTAsync(int id, NetworkLvl2Lvl3Dto body) => NetworkLvl2Lvl3PUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one level-2 to level-3 record.
    /// </summary>
    public Task NetworkLvl2Lvl3PUTAsync(int id, NetworkLvl2Lvl3Dto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/NetworkLvl2Lvl3/{id}", body, cancellationToken);
    public Task NetworkLvl2Lvl3DELETEAsync(int id) => NetworkLvl2Lvl3DELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one level-2 to level-3 record.
    /// </summary>
    public Task NetworkLvl2Lvl3DELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/NetworkLvl2Lvl3/{id}", null, cancellationToken);
    public Task<NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3POSTAsync(NetworkLvl2Lvl3Dto body) => NetworkLvl2Lvl3POSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a level-2 to level-3 record and returns it.
    /// </summary>
    public Task<NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3POSTAsync(NetworkLvl2Lvl3Dto body, CancellationToken cancellationToken) => SendAsync<NetworkLvl2Lvl3Dto>(HttpMethod.Post, "api/NetworkLvl2Lvl3", body, cancellationToken);

    // Parameter
    public Task<ICollection<ParameterDto>> ParameterAllAsync(ParameterTypeEnum? type, FmeaModeEnum? fmeaType, int? fmeaId, int? companyId) => ParameterAllAsync(type, fmeaType, fmeaId, companyId, CancellationToken.None);
    /// <summary>
    /// Four optional filters; only those that are not null are sent, in the listed order. A type
    /// whose value is 2 together with companyId 5 gives "api/Parameter?type=2&amp;companyId=5".
    /// </summary>
    public Task<ICollection<ParameterDto>> ParameterAllAsync(ParameterTypeEnum? type, FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, CancellationToken cancellationToken) =>
        SendAsync<ICollection<ParameterDto>>(HttpMethod.Get, "api/Parameter" + Query(("type", type), ("fmeaType", fmeaType), ("fmeaId", fmeaId), ("companyId", companyId)), null, cancellationToken);
    public Task<ParameterDto> ParameterPOSTAsync(ParameterCreateDto body) => ParameterPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creation takes a ParameterCreateDto but answers with a ParameterDto, so the request and
    /// response shapes differ here.
    /// </summary>
    public Task<ParameterDto> ParameterPOSTAsync(ParameterCreateDto body, CancellationToken cancellationToken) => SendAsync<ParameterDto>(HttpMethod.Post, "api/Parameter", body, cancellationToken);
    public Task<ParameterDto> ParameterGETAsync(int id) => ParameterGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one parameter by id.
    /// </summary>
    public Task<ParameterDto> ParameterGETAsync(int id, CancellationToken cancellationToken) => SendAsync<ParameterDto>(HttpMethod.Get, $"api/Parameter/{id}", null, cancellationToken);
    public Task ParameterPUTAsync(int id, ParameterDto body) => ParameterPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Update takes the full ParameterDto rather than the create shape.
    /// </summary>
    public Task ParameterPUTAsync(int id, ParameterDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/Parameter/{id}", body, cancellationToken);
    public Task ParameterDELETEAsync(int id) => ParameterDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one parameter by id.
    /// </summary>
    public Task ParameterDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/Parameter/{id}", null, cancellationToken);

    // ParameterLink
    public Task<ICollection<ParameterLinkDto>> ParameterLinkAllAsync(ParameterTypeEnum? type, FmeaModeEnum? fmeaType, int? fmeaId, int? companyId) => ParameterLinkAllAsync(type, fmeaType, fmeaId, companyId, CancellationToken.None);
    /// <summary>
    /// Uses the same filter set and ordering as the parameter list, but against the link path.
    /// </summary>
    public Task<ICollection<ParameterLinkDto>> ParameterLinkAllAsync(ParameterTypeEnum? type, FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, CancellationToken cancellationToken) =>
        SendAsync<ICollection<ParameterLinkDto>>(HttpMethod.Get, "api/ParameterLink" + Query(("type", type), ("fmeaType", fmeaType), ("fmeaId", fmeaId), ("companyId", companyId)), null, cancellationToken);
    public Task<ParameterLinkDto> ParameterLinkPOSTAsync(ParameterLinkDto body) => ParameterLinkPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a link and returns the server's copy.
    /// </summary>
    public Task<ParameterLinkDto> ParameterLinkPOSTAsync(ParameterLinkDto body, CancellationToken cancellationToken) => SendAsync<ParameterLinkDto>(HttpMethod.Post, "api/ParameterLink", body, cancellationToken);
    public Task<ParameterLinkDto> ParameterLinkGETAsync(int id) => ParameterLinkGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one link by id.
    /// </summary>
    public Task<ParameterLinkDto> ParameterLinkGETAsync(int id, CancellationToken cancellationToken) => SendAsync<ParameterLinkDto>(HttpMethod.Get, $"api/ParameterLink/{id}", null, cancellationToken);
    public Task ParameterLinkPUTAsync(int id, ParameterLinkDto body) => ParameterLinkPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one link by id.
    /// </summary>
    public Task ParameterLinkPUTAsync(int id, ParameterLinkDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/ParameterLink/{id}", body, cancellationToken);
    public Task ParameterLinkDELETEAsync(int id, bool? deleteParameter) => ParameterLinkDELETEAsync(id, deleteParameter, CancellationToken.None);
    /// <summary>
    /// deleteParameter has three states. Null leaves the query off; true sends
    /// "?deleteParameter=true" and false sends "?deleteParameter=false", in lower case because
    /// Query writes bools itself.
    /// </summary>
    public Task ParameterLinkDELETEAsync(int id, bool? deleteParameter, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/ParameterLink/{id}" + Query(("deleteParameter", deleteParameter)), null, cancellationToken);

    // Parameters
    public Task<ParameterCollectionDto> ParametersAsync(FmeaModeEnum? fmeaType, int? fmeaId, int? companyId) => ParametersAsync(fmeaType, fmeaId, companyId, CancellationToken.None);
    /// <summary>
    /// Takes the filters without a type and answers with a single collection object rather than a
    /// list.
    /// </summary>
    public Task<ParameterCollectionDto> ParametersAsync(FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, CancellationToken cancellationToken) =>
        SendAsync<ParameterCollectionDto>(HttpMethod.Get, "api/Parameters" + Query(("fmeaType", fmeaType), ("fmeaId", fmeaId), ("companyId", companyId)), null, cancellationToken);
    public Task<ParameterCollectionDto> ParametersByFmeaIdAsync(int fmeaId) => ParametersByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Returns the same result type, keyed on an FMEA id in the path instead of query filters.
    /// </summary>
    public Task<ParameterCollectionDto> ParametersByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ParameterCollectionDto>(HttpMethod.Get, $"api/Parameters/ByFmeaId/{fmeaId}", null, cancellationToken);

    // Permission
    public Task<ICollection<PermissionDto>> PermissionAllAsync() => PermissionAllAsync(CancellationToken.None);
    /// <summary>
    /// Lists every permission record in one GET.
    /// </summary>
    public Task<ICollection<PermissionDto>> PermissionAllAsync(CancellationToken cancellationToken) => SendAsync<ICollection<PermissionDto>>(HttpMethod.Get, "api/Permission", null, cancellationToken);
    public Task<PermissionDto> PermissionAsync(int id) => PermissionAsync(id, CancellationToken.None);
    /// <summary>
    /// This name has no GET suffix, unlike the other single reads, but the request is the same
    /// kind: a GET with the id in the path.
    /// </summary>
    public Task<PermissionDto> PermissionAsync(int id, CancellationToken cancellationToken) => SendAsync<PermissionDto>(HttpMethod.Get, $"api/Permission/{id}", null, cancellationToken);

    // ProcessFlow
    public Task<ICollection<ProcessFlowItemDto>> ProcessFlowGETByFmeaIdAsync(int fmeaId) => ProcessFlowGETByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// Lists the process-flow items of one FMEA.
    /// </summary>
    public Task<ICollection<ProcessFlowItemDto>> ProcessFlowGETByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<ProcessFlowItemDto>>(HttpMethod.Get, $"api/ProcessFlow/ByFmeaId/{fmeaId}", null, cancellationToken);
    public Task<ICollection<ProcessFlowItemDto>> ProcessFlowGETByFmeaIdsAsync(IEnumerable<int> fmeaIds) => ProcessFlowGETByFmeaIdsAsync(fmeaIds, CancellationToken.None);
    /// <summary>
    /// Despite its name this is a POST, because the ids travel as a JSON array in the body.
    /// </summary>
    public Task<ICollection<ProcessFlowItemDto>> ProcessFlowGETByFmeaIdsAsync(IEnumerable<int> fmeaIds, CancellationToken cancellationToken) => SendAsync<ICollection<ProcessFlowItemDto>>(HttpMethod.Post, "api/ProcessFlow/ByFmeaIds", fmeaIds, cancellationToken);
    public Task<ProcessFlowItemDto> ProcessFlowGETAsync(int processFlowId) => ProcessFlowGETAsync(processFlowId, CancellationToken.None);
    /// <summary>
    /// Reads one process-flow item by its id.
    /// </summary>
    public Task<ProcessFlowItemDto> ProcessFlowGETAsync(int processFlowId, CancellationToken cancellationToken) => SendAsync<ProcessFlowItemDto>(HttpMethod.Get, $"api/ProcessFlow/{processFlowId}", null, cancellationToken);
    public Task ProcessFlowPUTAsync(int processFlowId, ProcessFlowItemDto body) => ProcessFlowPUTAsync(processFlowId, body, CancellationToken.None);
    /// <summary>
    /// Updates one process-flow item.
    /// </summary>
    public Task ProcessFlowPUTAsync(int processFlowId, ProcessFlowItemDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/ProcessFlow/{processFlowId}", body, cancellationToken);
    public Task ProcessFlowPUTByFmeaIdAsync(int fmeaId, IEnumerable<ProcessFlowItemDto> body) => ProcessFlowPUTByFmeaIdAsync(fmeaId, body, CancellationToken.None);
    /// <summary>
    /// Sends a whole list of items in one PUT for an FMEA id. The list goes out as given, an empty
    /// one as [], and nothing is read back.
    /// </summary>
    public Task ProcessFlowPUTByFmeaIdAsync(int fmeaId, IEnumerable<ProcessFlowItemDto> body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/ProcessFlow/ByFmeaId/{fmeaId}", body, cancellationToken);
    public Task<ProcessFlowItemDto> ProcessFlowPOSTAsync(ProcessFlowItemDto body) => ProcessFlowPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a process-flow item and returns it as deserialized from the answer.
    /// </summary>
    public Task<ProcessFlowItemDto> ProcessFlowPOSTAsync(ProcessFlowItemDto body, CancellationToken cancellationToken) => SendAsync<ProcessFlowItemDto>(HttpMethod.Post, "api/ProcessFlow", body, cancellationToken);
    public Task ProcessFlowDELETEAsync(int id) => ProcessFlowDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one process-flow item.
    /// </summary>
    public Task ProcessFlowDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/ProcessFlow/{id}", null, cancellationToken);

    // Role
    public Task<ICollection<RoleDto>> RoleAllAsync() => RoleAllAsync(CancellationToken.None);
    /// <summary>
    /// Lists all roles.
    /// </summary>
    public Task<ICollection<RoleDto>> RoleAllAsync(CancellationToken cancellationToken) => SendAsync<ICollection<RoleDto>>(HttpMethod.Get, "api/Role", null, cancellationToken);
    public Task<RoleDto> RolePOSTAsync(RoleDto body) => RolePOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a role and returns the server's copy.
    /// </summary>
    public Task<RoleDto> RolePOSTAsync(RoleDto body, CancellationToken cancellationToken) => SendAsync<RoleDto>(HttpMethod.Post, "api/Role", body, cancellationToken);
    public Task<RoleDto> RoleGETAsync(int id) => RoleGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one role by id.
    /// </summary>
    public Task<RoleDto> RoleGETAsync(int id, CancellationToken cancellationToken) => SendAsync<RoleDto>(HttpMethod.Get, $"api/Role/{id}", null, cancellationToken);
    public Task RolePUTAsync(int id, RoleDto body) => RolePUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one role.
    /// </summary>
    public Task RolePUTAsync(int id, RoleDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/Role/{id}", body, cancellationToken);
    public Task RoleDELETEAsync(int id) => RoleDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one role by id.
    /// </summary>
    public Task RoleDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/Role/{id}", null, cancellationToken);

    // RolePermission
    public Task<ICollection<RolePermissionDto>> RolePermissionAllAsync(int? roleId) => RolePermissionAllAsync(roleId, CancellationToken.None);
    /// <summary>
    /// roleId is optional. Null gives the bare "api/RolePermission" and 8 gives
    /// "api/RolePermission?roleId=8".
    /// </summary>
    public Task<ICollection<RolePermissionDto>> RolePermissionAllAsync(int? roleId, CancellationToken cancellationToken) => SendAsync<ICollection<RolePermissionDto>>(HttpMethod.Get, "api/RolePermission" + Query(("roleId", roleId)), null, cancellationToken);
    public Task<RolePermissionDto> RolePermissionPOSTAsync(RolePermissionDto body) => RolePermissionPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a role-permission record and returns the answer's version.
    /// </summary>
    public Task<RolePermissionDto> RolePermissionPOSTAsync(RolePermissionDto body, CancellationToken cancellationToken) => SendAsync<RolePermissionDto>(HttpMethod.Post, "api/RolePermission", body, cancellationToken);
    public Task<RolePermissionDto> RolePermissionGETAsync(int id) => RolePermissionGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one role-permission record.
    /// </summary>
    public Task<RolePermissionDto> RolePermissionGETAsync(int id, CancellationToken cancellationToken) => SendAsync<RolePermissionDto>(HttpMethod.Get, $"api/RolePermission/{id}", null, cancellationToken);
    public Task RolePermissionPUTAsync(int id, RolePermissionDto body) => RolePermissionPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one role-permission record.
    /// </summary>
    public Task RolePermissionPUTAsync(int id, RolePermissionDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/RolePermission/{id}", body, cancellationToken);
    public Task RolePermissionDELETEAsync(int id) => RolePermissionDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one role-permission record.
    /// </summary>
    public Task RolePermissionDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/RolePermission/{id}", null, cancellationToken);

    // RoleUser
    public Task<ICollection<RoleUserDto>> RoleUserAllAsync(int? companyId) => RoleUserAllAsync(companyId, CancellationToken.None);
    /// <summary>
    /// companyId works like roleId above: null sends no query, and 3 adds "?companyId=3".
    /// </summary>
    public Task<ICollection<RoleUserDto>> RoleUserAllAsync(int? companyId, CancellationToken cancellationToken) => SendAsync<ICollection<RoleUserDto>>(HttpMethod.Get, "api/RoleUser" + Query(("companyId", companyId)), null, cancellationToken);
    public Task<RoleUserDto> RoleUserPOSTAsync(RoleUserDto body) => RoleUserPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a role assignment and returns the deserialized answer.
    /// </summary>
    public Task<RoleUserDto> RoleUserPOSTAsync(RoleUserDto body, CancellationToken cancellationToken) => SendAsync<RoleUserDto>(HttpMethod.Post, "api/RoleUser", body, cancellationToken);
    public Task<ICollection<RoleUserDto>> RoleUserByUserIdAsync(string userId) => RoleUserByUserIdAsync(userId, CancellationToken.None);
    /// <summary>
    /// The string user id is escaped into a single segment. A null id throws ArgumentNullException
    /// before sending.
    /// </summary>
    public Task<ICollection<RoleUserDto>> RoleUserByUserIdAsync(string userId, CancellationToken cancellationToken) => SendAsync<ICollection<RoleUserDto>>(HttpMethod.Get, $"api/RoleUser/ByUserId/{Uri.EscapeDataString(userId)}", null, cancellationToken);
    public Task<RoleUserDto> RoleUserGETAsync(int id) => RoleUserGETAsync(id, CancellationToken.None);
    /// <summary>
    /// Reads one role assignment by its numeric id.
    /// </summary>
    public Task<RoleUserDto> RoleUserGETAsync(int id, CancellationToken cancellationToken) => SendAsync<RoleUserDto>(HttpMethod.Get, $"api/RoleUser/{id}", null, cancellationToken);
    public Task RoleUserPUTAsync(int id, RoleUserDto body) => RoleUserPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates one role assignment.
    /// </summary>
    public Task RoleUserPUTAsync(int id, RoleUserDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/RoleUser/{id}", body, cancellationToken);
    public Task RoleUserDELETEAsync(int id) => RoleUserDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one role assignment.
    /// </summary>
    public Task RoleUserDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/RoleUser/{id}", null, cancellationToken);

    // SmartControlPlan
    public Task<ICollection<SmartControlPlanDto>> SmartControlByFmeaIdAsync(int fmeaId) => SmartControlByFmeaIdAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// The method name says SmartControl but the path says SmartControlPlan. The path is what
    /// reaches the server.
    /// </summary>
    public Task<ICollection<SmartControlPlanDto>> SmartControlByFmeaIdAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<SmartControlPlanDto>>(HttpMethod.Get, $"api/SmartControlPlan/ByFmeaId/{fmeaId}", null, cancellationToken);
    public Task<SmartControlPlanDto> SmartControlPlanGETAsync(int smartControlPlanId) => SmartControlPlanGETAsync(smartControlPlanId, CancellationToken.None);
    /// <summary>
    /// Reads one smart control plan by id.
    /// </summary>
    public Task<SmartControlPlanDto> SmartControlPlanGETAsync(int smartControlPlanId, CancellationToken cancellationToken) => SendAsync<SmartControlPlanDto>(HttpMethod.Get, $"api/SmartControlPlan/{smartControlPlanId}", null, cancellationToken);
    public Task SmartControlPlanPUTAsync(int smartControlPlanId, SmartControlPlanDto body) => SmartControlPlanPUTAsync(smartControlPlanId, body, CancellationToken.None);
    /// <summary>
    /// Updates one smart control plan.
    /// </summary>
    public Task SmartControlPlanPUTAsync(int smartControlPlanId, SmartControlPlanDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/SmartControlPlan/{smartControlPlanId}", body, cancellationToken);
    public Task<SmartControlPlanDto> SmartControlPlanPOSTAsync(SmartControlPlanDto body) => SmartControlPlanPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a smart control plan and returns it as the server sent it back.
    /// </summary>
    public Task<SmartControlPlanDto> SmartControlPlanPOSTAsync(SmartControlPlanDto body, CancellationToken cancellationToken) => SendAsync<SmartControlPlanDto>(HttpMethod.Post, "api/SmartControlPlan", body, cancellationToken);
    public Task SmartControlPlanDELETEAsync(int id) => SmartControlPlanDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one smart control plan.
    /// </summary>
    public Task SmartControlPlanDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/SmartControlPlan/{id}", null, cancellationToken);

    // SmartViewConfig
    public Task<ICollection<SmartViewConfigDto>> SmartViewConfigByFmeaAsync(int fmeaId) => SmartViewConfigByFmeaAsync(fmeaId, CancellationToken.None);
    /// <summary>
    /// The route segment here is "ByFmea", not "ByFmeaId" as elsewhere. Copying another call's
    /// segment would address a different path.
    /// </summary>
    public Task<ICollection<SmartViewConfigDto>> SmartViewConfigByFmeaAsync(int fmeaId, CancellationToken cancellationToken) => SendAsync<ICollection<SmartViewConfigDto>>(HttpMethod.Get, $"api/SmartViewConfig/ByFmea/{fmeaId}", null, cancellationToken);
    public Task<SmartViewConfigDto> SmartViewConfigGETAsync(int smartViewConfigId) => SmartViewConfigGETAsync(smartViewConfigId, CancellationToken.None);
    /// <summary>
    /// Reads one view configuration by id.
    /// </summary>
    public Task<SmartViewConfigDto> SmartViewConfigGETAsync(int smartViewConfigId, CancellationToken cancellationToken) => SendAsync<SmartViewConfigDto>(HttpMethod.Get, $"api/SmartViewConfig/{smartViewConfigId}", null, cancellationToken);
    public Task SmartViewConfigPUTAsync(int smartViewConfigId, SmartViewConfigDto body) => SmartViewConfigPUTAsync(smartViewConfigId, body, CancellationToken.None);
    /// <summary>
    /// Updates one view configuration.
    /// </summary>
    public Task SmartViewConfigPUTAsync(int smartViewConfigId, SmartViewConfigDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/SmartViewConfig/{smartViewConfigId}", body, cancellationToken);
    public Task<SmartViewConfigDto> SmartViewConfigPOSTAsync(SmartViewConfigDto body) => SmartViewConfigPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a view configuration and returns the server's copy.
    /// </summary>
    public Task<SmartViewConfigDto> SmartViewConfigPOSTAsync(SmartViewConfigDto body, CancellationToken cancellationToken) => SendAsync<SmartViewConfigDto>(HttpMethod.Post, "api/SmartViewConfig", body, cancellationToken);
    public Task SmartViewConfigDELETEAsync(int id) => SmartViewConfigDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes one view configuration.
    /// </summary>
    public Task SmartViewConfigDELETEAsync(int id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/SmartViewConfig/{id}", null, cancellationToken);

    // User
    public Task<ICollection<ApplicationUserDto>> UserAllAsync() => UserAllAsync(CancellationToken.None);
    /// <summary>
    /// Lists all users in one GET.
    /// </summary>
    public Task<ICollection<ApplicationUserDto>> UserAllAsync(CancellationToken cancellationToken) => SendAsync<ICollection<ApplicationUserDto>>(HttpMethod.Get, "api/User", null, cancellationToken);
    public Task<ApplicationUserDto> UserPOSTAsync(ApplicationUserDto body) => UserPOSTAsync(body, CancellationToken.None);
    /// <summary>
    /// Creates a user. The answer becomes a new ApplicationUserDto instance.
    /// </summary>
    public Task<ApplicationUserDto> UserPOSTAsync(ApplicationUserDto body, CancellationToken cancellationToken) => SendAsync<ApplicationUserDto>(HttpMethod.Post, "api/User", body, cancellationToken);
    public Task<ApplicationUserDto> UserGETAsync(string id) => UserGETAsync(id, CancellationToken.None);
    /// <summary>
    /// User ids are strings, so they are escaped into one path segment, and a null id throws before
    /// any request.
    /// </summary>
    public Task<ApplicationUserDto> UserGETAsync(string id, CancellationToken cancellationToken) => SendAsync<ApplicationUserDto>(HttpMethod.Get, $"api/User/{Uri.EscapeDataString(id)}", null, cancellationToken);
    public Task UserPUTAsync(string id, ApplicationUserDto body) => UserPUTAsync(id, body, CancellationToken.None);
    /// <summary>
    /// Updates the user with that escaped id. The answer's content is ignored.
    /// </summary>
    public Task UserPUTAsync(string id, ApplicationUserDto body, CancellationToken cancellationToken) => SendAsync(HttpMethod.Put, $"api/User/{Uri.EscapeDataString(id)}", body, cancellationToken);
    public Task UserDELETEAsync(string id) => UserDELETEAsync(id, CancellationToken.None);
    /// <summary>
    /// Deletes a user by escaped string id.
    /// </summary>
    public Task UserDELETEAsync(string id, CancellationToken cancellationToken) => SendAsync(HttpMethod.Delete, $"api/User/{Uri.EscapeDataString(id)}", null, cancellationToken);

    /// <summary>
    /// Sends one request and reads the JSON answer as T; a status outside 2xx throws SmartApiException.
    /// </summary>
    private async Task<T> SendAsync<T>(HttpMethod method, string path, object? body, CancellationToken cancellationToken)
    {
        // The response is disposed when this method ends, which happens only after the body has
        // been fully read, so disposal cannot cut the read short.
        using var response = await SendCoreAsync(method, path, body, cancellationToken);
        // Reads with the web defaults of System.Net.Http.Json, so property names match without
        // regard to case. The ! only silences the nullable warning: a body of JSON null yields
        // null for a class T, and an empty body throws a JsonException.
        return (await response.Content.ReadFromJsonAsync<T>(cancellationToken))!;
    }

    /// <summary>
    /// Used by the calls that have no result. On success the body is never read and the response is
    /// disposed at once, so only the status check in SendCoreAsync matters.
    /// </summary>
    private async Task SendAsync(HttpMethod method, string path, object? body, CancellationToken cancellationToken)
    {
        using var response = await SendCoreAsync(method, path, body, cancellationToken);
    }

    /// <summary>
    /// Shared by both SendAsync forms. It builds and sends the request and returns the response
    /// only for a 2xx status; the caller then owns that response and must dispose it.
    /// </summary>
    private async Task<HttpResponseMessage> SendCoreAsync(HttpMethod method, string path, object? body, CancellationToken cancellationToken)
    {
        // The request is disposed when this method returns, taking its content with it, while the
        // response lives on. The path is relative, so a base path of /app/ gives /app/api/Fmea/5.
        using var request = new HttpRequestMessage(method, path);
        // Only a null body leaves the request without content. Serializing by body.GetType()
        // writes the runtime type's properties, so a derived DTO keeps its extra fields and a List
        // passed as IEnumerable<int> goes out as an array.
        if (body is not null)
            request.Content = JsonContent.Create(body, body.GetType());
        // Network failures and cancellation throw from here unchanged, as HttpRequestException or
        // TaskCanceledException. Only answers that actually arrive are turned into
        // SmartApiException below.
        var response = await _httpClient.SendAsync(request, cancellationToken);
        // Success means a status from 200 through 299. A 204 with no body passes this check, but
        // the typed SendAsync then cannot parse the empty content.
        if (response.IsSuccessStatusCode)
            return response;
        // The error body is read before disposal because the content cannot be read afterwards. It
        // may be empty.
        var text = await response.Content.ReadAsStringAsync(cancellationToken);
        response.Dispose();
        // StatusCode is still readable after Dispose. For example, a 409 with the body "conflict"
        // throws with StatusCode 409 and Response "conflict".
        throw new SmartApiException((int)response.StatusCode, text);
    }

    /// <summary>
    /// "?name=value&amp;..." of the arguments that are not null (enums as their number), or "" when all are null.
    /// </summary>
    private static string Query(params (string Name, object? Value)[] arguments)
    {
        // Null arguments drop out first, so their names never appear. A kept enum becomes its
        // number, and a bool becomes lower-case text, because Convert.ToString would give "True".
        // Other values use the invariant culture, so 1.5 stays "1.5" under a decimal-comma
        // culture. Every value is then escaped, so "a&b" travels as "a%26b" and cannot split the
        // pair.
        var pairs = arguments
            .Where(a => a.Value is not null)
            .Select(a => a.Name + "=" + Uri.EscapeDataString(a.Value switch
            {
                Enum e => Convert.ToInt64(e, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture),
                bool b => b ? "true" : "false",
                var v => Convert.ToString(v, CultureInfo.InvariantCulture) ?? ""
            }));
        // Pairs are joined with "&" in the order the arguments were given, not sorted.
        var query = string.Join("&", pairs);
        // Returning "" when nothing is kept lets callers append the result without a check. For
        // example, ("fmeaId", 4) and ("companyId", null) give "?fmeaId=4".
        return query.Length == 0 ? "" : "?" + query;
    }
}

/// <summary>
/// A Smart API call answered with a status outside 2xx; Response holds the answer's body.
/// </summary>
public class SmartApiException : Exception
{
    /// <summary>
    /// The HTTP status as a number, for example 404.
    /// </summary>
    public int StatusCode { get; }
    /// <summary>
    /// The raw text of the answer's body, not parsed and possibly empty.
    /// </summary>
    public string Response { get; }

    /// <summary>
    /// The message appends the body only when it has non-whitespace text. A 500 with an empty body
    /// reads "The server answered 500."; with the body "boom" it reads "The server answered 500.
    /// boom".
    /// </summary>
    public SmartApiException(int statusCode, string response)
        : base($"The server answered {statusCode}." + (string.IsNullOrWhiteSpace(response) ? "" : " " + response))
    {
        // Both values are stored exactly as received, including a whitespace-only body that the
        // message left out.
        StatusCode = statusCode;
        Response = response;
    }
}
