/*
 * Answers permission questions for the signed-in user. It reads the NameIdentifier claim from the
 * authentication state, fetches the MaxPermission list from ISmartAPI, and caches that list in
 * IMemoryCache under the user id for five minutes. Each check compares PermissionId with the
 * integer value of a PermissionEnum and tests level bits in LevelByCompany, a map from company id
 * to permission level. ClearCache drops a user's entry so the next query fetches fresh data.
 */
using PelreVio.DTO.Global;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Caching.Memory;

namespace PelreVio.Client.Services;

public class PermissionService : IPermissionService
{
    private readonly IMemoryCache _cache;
    private readonly ISmartAPI _smartApi;
    private readonly AuthenticationStateProvider _authenticationStateProvider;

    public PermissionService(ISmartAPI smartAPI, IMemoryCache memoryCache, AuthenticationStateProvider authenticationStateProvider)
    {
        _smartApi = smartAPI;
        _cache = memoryCache;
        _authenticationStateProvider = authenticationStateProvider;
    }

    /// <summary>
    /// Returns null when there is no user or the claim is absent; callers treat null as "no
    /// permissions".
    /// </summary>
    public async Task<string> GetUserId()
    {
        var authState = await _authenticationStateProvider.GetAuthenticationStateAsync();
        var userId = authState.User?.FindFirst(System.Security.Claims.ClaimTypes.NameIdentifier)?.Value;
        return userId;
    }


    public async Task<List<MaxPermission>> GetPermissionsAsync()
    {
        var userId = await GetUserId();
        return await GetPermissionsAsync(userId);
    }

    /// <summary>
    /// A null id returns an empty list without touching the cache or the API. The API call takes no
    /// user argument, so the stored list is whatever it returns for the current caller.
    /// </summary>
    public async Task<List<MaxPermission>> GetPermissionsAsync(string userId)
    {
        if (userId == null)
        {
            return [];
        }

        if (!_cache.TryGetValue(userId, out List<MaxPermission> permissions))
        {
            permissions = (await _smartApi.MaxPermissionAsync()).ToList();
            // The five-minute lifetime counts from when the entry is stored, not from its last
            // read.
            _cache.Set(userId, permissions, TimeSpan.FromMinutes(5));
        }
        return permissions;
    }

    /// <summary>
    /// Returns true if any listed permission carries all bits of requiredLevel in at least one
    /// company. An empty permissions array yields false, and a zero requiredLevel matches any
    /// entry, because HasFlag(0) is always true.
    /// </summary>
    public async Task<bool> HasAnyPermissionAsync(PermissionLevelEnum requiredLevel, params PermissionEnum[] permissions)
    {
        var userId = await GetUserId();
        if (userId == null)
        {
            return false;
        }
        var userPermissions = await GetPermissionsAsync(userId);
        foreach (var permission in permissions)
        {
            if (userPermissions.Any(p => p.PermissionId == (int)permission && p.LevelByCompany.Any(l => l.Value.HasFlag(requiredLevel))))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test for a single permission; a null user reaches GetPermissionsAsync, gets an empty
    /// list and so yields false.
    /// </summary>
    public async Task<bool> HasPermissionAsync(PermissionLevelEnum level, PermissionEnum permission)
    {
        var userId = await GetUserId();
        var permissions = await GetPermissionsAsync(userId);
        return permissions.Any(p =>
            p.PermissionId == (int)permission &&
            p.LevelByCompany.Any(l => l.Value.HasFlag(level)));
    }
    /// <summary>
    /// Checks one company and uses only the first entry with a matching PermissionId. Example: a
    /// stored level of 3 and a requested level of 2 gives 3 &amp; 2 = 2, so the result is true; a
    /// requested level of 4 gives 3 &amp; 4 = 0, so it is false.
    /// </summary>
    public async Task<bool> HasPermissionAsync(PermissionLevelEnum level, int companyId, PermissionEnum permission)
    {
        var userId = await GetUserId();
        var permissions = await GetPermissionsAsync(userId);
        var maxPermission = permissions.Where(p => p.PermissionId == (int)permission).FirstOrDefault();
        if (maxPermission == null)
        {
            return false;
        }
        return maxPermission.LevelByCompany.ContainsKey(companyId)
               && ((maxPermission.LevelByCompany[companyId]
                    & level) == level);
    }

    /// <summary>
    /// After removal, the next GetPermissionsAsync call for this id goes back to the API.
    /// </summary>
    public void ClearCache(string userId)
    {
        _cache.Remove(userId);
    }
}
