// Stand-in for the server's Smart API: the operations the client calls, at the paths of the client's
// SmartAPI class, each doing its work on the MemoryStore.
using System.Security.Claims;
using PelreVio.Server.Data;

namespace PelreVio.Server.Api;

public static partial class SmartApiEndpoints
{
    public static void MapSmartApi(this WebApplication app)
    {
        var api = app.MapGroup("/api").RequireAuthorization();
        // Every operation runs alone on the store (its body is read before, its answer written after).
        api.AddEndpointFilter(async (context, next) =>
        {
            var store = context.HttpContext.RequestServices.GetRequiredService<MemoryStore>();
            await store.Gate.WaitAsync();
            try
            {
                return await next(context);
            }
            finally
            {
                store.Gate.Release();
            }
        });

        MapFmea(api);
        MapMasterData(api);
        MapFailureNet(api);
        MapParameters(api);
        MapAccess(api);
    }

    private static string UserId(ClaimsPrincipal user) => user.FindFirstValue(ClaimTypes.NameIdentifier) ?? "";

    private static IResult Found<T>(T? item) => item is null ? Results.NotFound() : Results.Ok(item);

    private static T Add<T>(List<T> list, T item)
    {
        list.Add(item);
        return item;
    }

    private static IResult Replace<T>(List<T> list, Predicate<T> match, T item)
    {
        var index = list.FindIndex(match);
        if (index < 0)
            return Results.NotFound();
        list[index] = item;
        return Results.NoContent();
    }

    private static IResult Remove<T>(List<T> list, Predicate<T> match) =>
        list.RemoveAll(match) > 0 ? Results.NoContent() : Results.NotFound();
}
