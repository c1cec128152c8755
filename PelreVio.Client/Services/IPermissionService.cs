/*
 * Declares asynchronous lookups of a user's identifier and permission lists, checks of a
 * permission at a level (optionally for one company), and a per-user cache-clearing call.
 */
using PelreVio.DTO.Global;

namespace PelreVio.Client.Services;

public interface IPermissionService
{
    Task<string> GetUserId();
    Task<List<MaxPermission>> GetPermissionsAsync();
    Task<List<MaxPermission>> GetPermissionsAsync(string userId);
    Task<bool> HasPermissionAsync(PermissionLevelEnum level, PermissionEnum permission);
    Task<bool> HasPermissionAsync(PermissionLevelEnum level, int companyId, PermissionEnum permission);
    /// <summary>
    /// The params array lets callers list the permissions inline.
    /// </summary>
    Task<bool> HasAnyPermissionAsync(PermissionLevelEnum requiredLevel, params PermissionEnum[] permissions);
    void ClearCache(string userId);
}
