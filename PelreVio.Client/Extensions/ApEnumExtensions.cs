using PelreVio.DTO.Shared;

namespace PelreVio.Client.Extensions;

public static class ApEnumExtensions
{
    /// <summary>
    /// The background colour of an action priority, as the action table shows it; null without one.
    /// </summary>
    public static string? GetHtmlColor(this ApValues.ApEnum? ap) => ap switch
    {
        ApValues.ApEnum.High => "#ef0000",
        ApValues.ApEnum.Medium => "#ffff00",
        ApValues.ApEnum.Low => "#92d050",
        _ => null
    };
}
