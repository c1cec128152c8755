/*
 * Restores the signed-in user on the client from a persisted UserInfo entry and reports it as the
 * authentication state. The constructor reads the entry once; without it, the shared
 * unauthenticated task remains. Every later call returns the same completed task.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;

namespace PelreVio.Client;

internal class PersistentAuthenticationStateProvider : AuthenticationStateProvider
{
     /// <summary>
     /// Replaced only when stored user info is found.
     /// </summary>
     private readonly Task<AuthenticationState> authenticationStateTask = defaultUnauthenticatedTask;

     public PersistentAuthenticationStateProvider(PersistentComponentState state)
     {
         if (!state.TryTakeFromJson<UserInfo>(nameof(UserInfo), out var storedUserInfo) || storedUserInfo is null)
         {
             return;
         }

         var claims = new[]
         {
            new Claim(ClaimTypes.NameIdentifier, storedUserInfo.UserId),
            new Claim(ClaimTypes.Name, storedUserInfo.Email),
            new Claim(ClaimTypes.Email, storedUserInfo.Email),
         };

         // Setting an authentication type makes the identity count as authenticated; the default
         // identity has none.
         authenticationStateTask = Task.FromResult(
             new AuthenticationState(new ClaimsPrincipal(
                 new ClaimsIdentity(claims, authenticationType: nameof(PersistentAuthenticationStateProvider)))));
     }

     public override Task<AuthenticationState> GetAuthenticationStateAsync() => authenticationStateTask;

     // AuthenticationState中存储用户信息的默认实例（表明还没有登录）
     private static readonly Task<AuthenticationState> defaultUnauthenticatedTask =
         Task.FromResult(new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity())));
}
