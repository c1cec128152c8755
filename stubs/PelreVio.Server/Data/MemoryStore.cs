// Stand-in for the server's database: everything the Smart API serves, held in memory for the life
// of the process and seeded from the "Seed" section of appsettings.json.
using Microsoft.AspNetCore.Identity;
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;

namespace PelreVio.Server.Data;

public class MemoryStore
{
    private readonly PasswordHasher<StoredUser> _hasher = new();
    private int _lastId;

    /// <summary>
    /// The one lock: every reader and writer of the lists below holds it. Stored objects are
    /// replaced, not changed, so an answer being written out after the lock is released stays whole.
    /// </summary>
    public SemaphoreSlim Gate { get; } = new(1, 1);

    public List<CompanyDto> Companies { get; } = [];
    public List<FmeaDto> Fmeas { get; } = [];
    public List<FmeaMasterDataDto> MasterData { get; } = [];
    public List<FmeaMDLegalReqDto> LegalRequirements { get; } = [];
    public List<FmeaMDSpecialCharacteristicDto> SpecialCharacteristics { get; } = [];
    public List<FmeaMDInterfaceDto> Interfaces { get; } = [];
    public List<FmeaMDResourceDto> Resources { get; } = [];
    public List<FmeaMDLLComparableProductsDto> ComparableProducts { get; } = [];
    public List<FmeaMDLLComparableProductsItemDto> ComparableProductItems { get; } = [];
    public List<Lvl1FailureEffectDto> Lvl1 { get; } = [];
    public List<Lvl2FailureModeDto> Lvl2 { get; } = [];
    public List<Lvl3FailureCauseDto> Lvl3 { get; } = [];
    public List<NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2 { get; } = [];
    public List<NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3 { get; } = [];
    public List<ActionDto> Actions { get; } = [];
    public List<ProcessFlowItemDto> ProcessFlow { get; } = [];
    public List<SmartViewConfigDto> ViewConfigs { get; } = [];
    public List<StoredParameter> Parameters { get; } = [];
    public List<StoredParameterLink> ParameterLinks { get; } = [];
    /// <summary>
    /// Per user id, the parameter type that user last listed links of; a new parameter posted
    /// through a link is filed under it.
    /// </summary>
    public Dictionary<string, ParameterTypeEnum> LastListedParameterType { get; } = [];
    public List<RoleDto> Roles { get; } = [];
    public List<RolePermissionDto> RolePermissions { get; } = [];
    public List<RoleUserDto> RoleUsers { get; } = [];
    public List<StoredUser> Users { get; } = [];

    public MemoryStore(IConfiguration configuration)
    {
        var seed = configuration.GetSection("Seed").Get<SeedSettings>() ?? new SeedSettings();

        Companies.AddRange(seed.Companies);
        _lastId = Companies.Select(c => c.CompanyId).DefaultIfEmpty(0).Max();

        foreach (var p in seed.Parameters)
        {
            var parameter = new ParameterDto { ParameterId = p.ParameterId ?? NextId(), Value = p.Value, Translation = p.Translation, Symbol = p.Symbol, Visibility = ParameterVisiblityEnum.Global };
            Parameters.Add(new StoredParameter { Parameter = parameter, Type = p.Type });
        }

        var role = new RoleDto { RoleId = NextId(), Ident = seed.RoleName, Translation = seed.RoleName };
        Roles.Add(role);
        foreach (var permission in Enum.GetValues<PermissionEnum>())
            RolePermissions.Add(new RolePermissionDto { RolePermissionId = NextId(), RoleId = role.RoleId, PermissionId = (int)permission, Level = PermissionLevelEnum.Full });

        var admin = AddUser(new ApplicationUserDto
        {
            Email = seed.Administrator.Email,
            Password = seed.Administrator.Password,
            Companies = Companies.Select(c => c.CompanyId).ToList()
        });
        foreach (var company in Companies)
            RoleUsers.Add(new RoleUserDto { RoleUserId = NextId(), RoleId = role.RoleId, UserId = admin.User.Id, CompanyId = company.CompanyId });
    }

    /// <summary>
    /// One sequence for every table, so an id is never handed out twice.
    /// </summary>
    public int NextId() => ++_lastId;

    /// <summary>
    /// The user's id when the email (any case) and password belong together, else null.
    /// </summary>
    public string? CheckPassword(string email, string password)
    {
        Gate.Wait();
        try
        {
            var user = FindUser(email);
            if (user is null)
                return null;
            return _hasher.VerifyHashedPassword(user, user.PasswordHash, password) == PasswordVerificationResult.Failed ? null : user.User.Id;
        }
        finally
        {
            Gate.Release();
        }
    }

    public string? GetEmail(string userId)
    {
        Gate.Wait();
        try
        {
            return Users.Find(u => u.User.Id == userId)?.User.Email;
        }
        finally
        {
            Gate.Release();
        }
    }

    public StoredUser? FindUser(string email) =>
        Users.Find(u => string.Equals(u.User.Email, email, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Stores a new user with a new id and its Password hashed; the stored copy holds no password.
    /// </summary>
    public StoredUser AddUser(ApplicationUserDto user)
    {
        user.Id = Guid.NewGuid().ToString();
        user.UserName = string.IsNullOrEmpty(user.UserName) ? user.Email : user.UserName;
        user.Companies ??= [];
        var stored = new StoredUser { User = user };
        SetPassword(stored, user.Password!);
        Users.Add(stored);
        return stored;
    }

    /// <summary>
    /// Hashes the password into the stored user, notes the time and clears Password on the DTO.
    /// </summary>
    public void SetPassword(StoredUser stored, string password)
    {
        stored.PasswordHash = _hasher.HashPassword(stored, password);
        stored.User.LastPasswordChange = DateTime.Now;
        stored.User.Password = null;
    }
}
