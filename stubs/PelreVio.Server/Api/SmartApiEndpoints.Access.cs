// Stand-in for the server's Smart API: permissions, roles, their users, and the users themselves.
using System.Reflection;
using System.Security.Claims;
using PelreVio.DTO.Global;
using PelreVio.Server.Data;

namespace PelreVio.Server.Api;

public static partial class SmartApiEndpoints
{
    private static void MapAccess(RouteGroupBuilder api)
    {
        api.MapGet("Permission", () => Describe<PermissionCategoryEnum>().Concat(Describe<PermissionEnum>()).ToList());
        api.MapGet("MaxPermission", (ClaimsPrincipal user, MemoryStore s) => MaxPermissions(s, UserId(user)));

        api.MapGet("Role", (MemoryStore s) => s.Roles.ToList());
        api.MapGet("Role/{id:int}", (int id, MemoryStore s) => Found(s.Roles.Find(r => r.RoleId == id)));
        api.MapPost("Role", (RoleDto role, MemoryStore s) =>
        {
            role.RoleId = s.NextId();
            return Add(s.Roles, role);
        });
        api.MapPut("Role/{id:int}", (int id, RoleDto role, MemoryStore s) =>
        {
            role.RoleId = id;
            return Replace(s.Roles, r => r.RoleId == id, role);
        });

        api.MapGet("RolePermission", (int? roleId, MemoryStore s) => s.RolePermissions.Where(rp => roleId is null || rp.RoleId == roleId).ToList());
        api.MapPost("RolePermission", (RolePermissionDto rolePermission, MemoryStore s) =>
        {
            rolePermission.RolePermissionId = s.NextId();
            return Add(s.RolePermissions, rolePermission);
        });
        api.MapPut("RolePermission/{id:int}", (int id, RolePermissionDto rolePermission, MemoryStore s) =>
        {
            rolePermission.RolePermissionId = id;
            return Replace(s.RolePermissions, rp => rp.RolePermissionId == id, rolePermission);
        });

        api.MapGet("RoleUser/ByUserId/{userId}", (string userId, MemoryStore s) => s.RoleUsers.Where(ru => ru.UserId == userId).ToList());
        api.MapPost("RoleUser", (RoleUserDto roleUser, MemoryStore s) =>
        {
            roleUser.RoleUserId = s.NextId();
            return Add(s.RoleUsers, roleUser);
        });
        api.MapDelete("RoleUser/{id:int}", (int id, MemoryStore s) => Remove(s.RoleUsers, ru => ru.RoleUserId == id));

        api.MapGet("User", (MemoryStore s) => s.Users.Select(u => u.User).ToList());
        api.MapGet("User/{id}", (string id, MemoryStore s) => Found(s.Users.Find(u => u.User.Id == id)?.User));
        api.MapPost("User", (ApplicationUserDto user, MemoryStore s) =>
        {
            if (string.IsNullOrWhiteSpace(user.Email) || string.IsNullOrEmpty(user.Password))
                return Results.BadRequest("A new user needs an email and a password.");
            if (s.FindUser(user.Email) is not null)
                return Results.Conflict($"A user with the email {user.Email} exists already.");
            return Results.Ok(s.AddUser(user).User);
        });
        api.MapPut("User/{id}", (string id, ApplicationUserDto user, MemoryStore s) =>
        {
            var stored = s.Users.Find(u => u.User.Id == id);
            if (stored is null)
                return Results.NotFound();
            var password = user.Password;
            user.Id = id;
            user.UserName = string.IsNullOrEmpty(user.UserName) ? user.Email : user.UserName;
            user.Companies ??= [];
            user.LastPasswordChange = stored.User.LastPasswordChange;
            user.Password = null;
            stored.User = user;
            if (!string.IsNullOrEmpty(password))
                s.SetPassword(stored, password);
            return Results.NoContent();
        });
        api.MapDelete("User/{id}", (string id, MemoryStore s) =>
        {
            s.RoleUsers.RemoveAll(ru => ru.UserId == id);
            return Remove(s.Users, u => u.User.Id == id);
        });
    }

    /// <summary>
    /// The categories or permissions of the enum in the order they are declared, each as its
    /// field's attributes describe it; the id is the enum value.
    /// </summary>
    private static IEnumerable<PermissionDto> Describe<TEnum>() where TEnum : struct, Enum =>
        typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static).Select(Describe);

    private static PermissionDto Describe(FieldInfo field)
    {
        var ident = field.GetCustomAttribute<IdentAttribute>()?.Ident ?? field.Name;
        var description = field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? "";
        return new PermissionDto
        {
            PermissionId = Convert.ToInt32(field.GetValue(null)),
            Ident = ident,
            Translation = ident,
            Description = description,
            DescriptionTranslation = description,
            ParentId = (int?)field.GetCustomAttribute<ParentAttribute>()?.Parent,
            PermissionType = field.GetCustomAttribute<PermissionTypeAttribute>()!.PermissionType
        };
    }

    /// <summary>
    /// Per permission and company, the OR of the levels of the roles the user holds in that
    /// company today (a RoleUser row counts while its validity window, where set, holds today).
    /// </summary>
    private static List<MaxPermission> MaxPermissions(MemoryStore s, string userId)
    {
        var today = DateTime.Today;
        var held = s.RoleUsers.Where(ru => ru.UserId == userId
            && (ru.ValidityFrom is null || ru.ValidityFrom.Value.Date <= today)
            && (ru.ValidityTo is null || ru.ValidityTo.Value.Date >= today));
        return held
            .SelectMany(ru => s.RolePermissions.Where(rp => rp.RoleId == ru.RoleId).Select(rp => (rp.PermissionId, ru.CompanyId, rp.Level)))
            .GroupBy(x => x.PermissionId)
            .Select(byPermission => new MaxPermission
            {
                PermissionId = byPermission.Key,
                LevelByCompany = byPermission
                    .GroupBy(x => x.CompanyId)
                    .ToDictionary(byCompany => byCompany.Key, byCompany => byCompany.Aggregate(PermissionLevelEnum.None, (level, x) => level | x.Level))
            })
            .ToList();
    }
}
