// Stand-in for the Syncfusion.Blazor component library: helpers its components share (not part of its API).
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components.Forms;

namespace Syncfusion.Blazor;

internal static class StubUtil
{
    /// <summary>Converts a value (a number, a date, an enum name...) to T; null, "" or an object that is no such value gives default.</summary>
    public static T? To<T>(object? value)
    {
        if (value is T t) return t;
        if (value is not IConvertible || value is "") return default;
        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        return (T)(type.IsEnum ? Enum.Parse(type, value.ToString()!) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
    }

    /// <summary>The value of the named property of item, or the item itself when no name is given.</summary>
    public static object? Get(object? item, string? property) =>
        property is null ? item : item?.GetType().GetProperty(property)?.GetValue(item);

    /// <summary>Tells the enclosing form that the bound field changed.</summary>
    public static void Notify<T>(EditContext? editContext, Expression<Func<T>>? expression)
    {
        if (editContext is not null && expression is not null)
            editContext.NotifyFieldChanged(FieldIdentifier.Create(expression));
    }

    /// <summary>Text for an input's value attribute: dates as yyyy-MM-dd, numbers invariant.</summary>
    public static string? Text(object? value) => value switch
    {
        DateTime d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value?.ToString()
    };
}
