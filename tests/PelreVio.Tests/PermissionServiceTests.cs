/*
 * Unit tests of PermissionService that run without a server. A DispatchProxy implements ISmartAPI,
 * answers only MaxPermissionAsync from a fixed list and counts the calls, and a fixed
 * authentication state supplies either a user id or none. Create wires both into a new service
 * with an empty memory cache and one Smart permission held differently in three companies, which
 * every test reads. The tests pin down how levels are matched per company, how the any-permission
 * check works, that no user means no API call, and that results are cached per user.
 */
using System.Reflection;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Caching.Memory;
using PelreVio.Client;
using PelreVio.Client.Services;
using PelreVio.DTO.Global;

namespace PelreVio.Tests;

/// <summary>The rules of PermissionService that the menu and the pages rest on.</summary>
public class PermissionServiceTests
{
    /// <summary>An ISmartAPI whose only answer is MaxPermission, counting the calls.</summary>
    public class CountingApi : DispatchProxy
    {
        public List<MaxPermission> Permissions { get; } = [];
        public int Calls { get; private set; }

        protected override object? Invoke(MethodInfo? method, object?[]? args)
        {
            // Any other API method fails the test, which shows the service needs only this one.
            Assert.Equal(nameof(ISmartAPI.MaxPermissionAsync), method!.Name);
            Calls++;
            // Returns a fresh copy on each call, built from the current list.
            return Task.FromResult<ICollection<MaxPermission>>(Permissions.ToList());
        }
    }

    private sealed class FixedUser(string? userId) : AuthenticationStateProvider
    {
        /// <summary>
        /// With no user id the identity has no authentication type, so it is unauthenticated;
        /// otherwise the id becomes the NameIdentifier claim of an identity authenticated as
        /// "test".
        /// </summary>
        public override Task<AuthenticationState> GetAuthenticationStateAsync() => Task.FromResult(new AuthenticationState(
            userId is null ? new ClaimsPrincipal(new ClaimsIdentity()) : new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.NameIdentifier, userId)], "test"))));
    }

    private static (PermissionService Service, CountingApi Api) Create(string? userId)
    {
        // The proxy object both implements ISmartAPI and is a CountingApi, so the cast gives
        // access to its list and its counter.
        var api = DispatchProxy.Create<ISmartAPI, CountingApi>();
        var counting = (CountingApi)(object)api;
        counting.Permissions.Add(new MaxPermission
        {
            PermissionId = (int)PermissionEnum.Smart,
            LevelByCompany = new() { [1] = PermissionLevelEnum.Read | PermissionLevelEnum.Write, [2] = PermissionLevelEnum.Read, [3] = PermissionLevelEnum.Write },
        });
        // A new cache for each service keeps tests from sharing cached permissions.
        return (new PermissionService(api, new MemoryCache(new MemoryCacheOptions()), new FixedUser(userId)), counting);
    }

    [Fact]
    public async Task Company_overload_checks_all_flags_in_that_company_only()
    {
        var (service, _) = Create("u1");
        // Company 1 has both flags, company 2 lacks Write, company 9 has no entry at all, and
        // FormView is not held anywhere.
        Assert.True(await service.HasPermissionAsync(PermissionLevelEnum.Read | PermissionLevelEnum.Write, 1, PermissionEnum.Smart));
        Assert.False(await service.HasPermissionAsync(PermissionLevelEnum.Write, 2, PermissionEnum.Smart));
        Assert.False(await service.HasPermissionAsync(PermissionLevelEnum.Read, 9, PermissionEnum.Smart));
        Assert.False(await service.HasPermissionAsync(PermissionLevelEnum.Read, 1, PermissionEnum.FormView));

        // With no company given, Write is found in company 1 or company 3.
        Assert.True(await service.HasPermissionAsync(PermissionLevelEnum.Write, PermissionEnum.Smart));
        Assert.False(await service.HasPermissionAsync(PermissionLevelEnum.Read, PermissionEnum.FormView));
    }

    [Fact]
    public async Task Any_permission_needs_one_of_them_with_the_level_held_in_a_single_company()
    {
        var (service, _) = Create("u1");
        // True through Smart alone, since FormView is not held.
        Assert.True(await service.HasAnyPermissionAsync(PermissionLevelEnum.Write, PermissionEnum.FormView, PermissionEnum.Smart));
        Assert.False(await service.HasAnyPermissionAsync(PermissionLevelEnum.Read, PermissionEnum.FormView, PermissionEnum.MasterData));
        // No company holds GrantRead.
        Assert.False(await service.HasAnyPermissionAsync(PermissionLevelEnum.GrantRead, PermissionEnum.Smart));
        // Naming no permissions gives false.
        Assert.False(await service.HasAnyPermissionAsync(PermissionLevelEnum.Read));
    }

    [Fact]
    public async Task Without_a_signed_in_user_every_check_fails_and_the_api_is_not_asked()
    {
        var (service, api) = Create(null);
        // With no signed-in user there is no id and no permissions, and every check is false.
        Assert.Null(await service.GetUserId());
        Assert.Empty(await service.GetPermissionsAsync());
        Assert.False(await service.HasPermissionAsync(PermissionLevelEnum.Read, PermissionEnum.Smart));
        Assert.False(await service.HasPermissionAsync(PermissionLevelEnum.Read, 1, PermissionEnum.Smart));
        Assert.False(await service.HasAnyPermissionAsync(PermissionLevelEnum.Read, PermissionEnum.Smart));
        // The API was never asked.
        Assert.Equal(0, api.Calls);
    }

    [Fact]
    public async Task Permissions_are_cached_per_user_until_the_cache_is_cleared()
    {
        var (service, api) = Create("u1");
        // Two checks and one list read for u1 all share a single API call.
        await service.HasPermissionAsync(PermissionLevelEnum.Read, PermissionEnum.Smart);
        await service.HasAnyPermissionAsync(PermissionLevelEnum.Read, PermissionEnum.Smart);
        Assert.Single(await service.GetPermissionsAsync("u1"));
        Assert.Equal(1, api.Calls);

        // Another user id misses the cache and asks the API again.
        await service.GetPermissionsAsync("u2");
        Assert.Equal(2, api.Calls);
        // After u1 is cleared, the next read for the signed-in user, who is u1, asks again: three
        // calls in all.
        service.ClearCache("u1");
        await service.GetPermissionsAsync();
        Assert.Equal(3, api.Calls);
    }
}
