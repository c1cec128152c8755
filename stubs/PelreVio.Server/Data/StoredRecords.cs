// Stand-in for the server's database: the rows the DTOs have no room for (password hashes, a
// parameter's type and scope, the links of parameters to FMEAs) and the shape of the "Seed" settings.
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;

namespace PelreVio.Server.Data;

public class StoredUser
{
    public required ApplicationUserDto User { get; set; }
    public string PasswordHash { get; set; } = "";
}

/// <summary>
/// A parameter with its type; CompanyId and FmeaId name the company or FMEA it was made in.
/// </summary>
public class StoredParameter
{
    public required ParameterDto Parameter { get; set; }
    public ParameterTypeEnum Type { get; init; }
    public int? CompanyId { get; init; }
    public int? FmeaId { get; init; }
}

public record StoredParameterLink(int ParameterLinkId, int ParameterId, int? CompanyId, int? FmeaId, bool IsLinked);

public class SeedSettings
{
    public SeedAdministrator Administrator { get; set; } = new();
    public List<CompanyDto> Companies { get; set; } = [];
    public string RoleName { get; set; } = "Administrator";
    public List<SeedParameter> Parameters { get; set; } = [];
}

public class SeedAdministrator
{
    public string Email { get; set; } = "";
    public string Password { get; set; } = "";
}

public class SeedParameter
{
    /// <summary>
    /// Given only where the id is fixed (the process types: ProcessTypeDescriptionEnum).
    /// </summary>
    public int? ParameterId { get; set; }
    public ParameterTypeEnum Type { get; set; }
    public string Value { get; set; } = "";
    /// <summary>
    /// The localization key (the 5M types: the Smart page's 4M drop-down shows it).
    /// </summary>
    public string? Translation { get; set; }
    public string? Symbol { get; set; }
}
