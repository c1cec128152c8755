// Stand-in for the Syncfusion.Blazor grid: what the grid's child components report to it, and
// reading/writing of (dotted) field paths such as "Parameter.Value".
namespace Syncfusion.Blazor.Grids;

using System.Reflection;
using Syncfusion.Blazor.Data;

/// <summary>Cascaded by SfGrid to its child components.</summary>
internal interface IGridParent
{
    void AddColumn(GridColumn column);

    void RemoveColumn(GridColumn column);

    void SetEditSettings(GridEditSettings settings);

    void SetEvents(object events);

    Task SetDataManagerAsync(DataManager dataManager);

    /// <summary>A child's parameters changed in a way the table shows: render again.</summary>
    void ChildChanged();
}

internal static class FieldPath
{
    public static object? Get(object? item, string? path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        foreach (var name in path.Split('.'))
        {
            if (item == null) return null;
            item = item.GetType().GetProperty(name)?.GetValue(item);
        }
        return item;
    }

    /// <summary>Sets the value; missing objects on the way (a new row's Parameter) are created.</summary>
    public static void Set(object item, string path, object? value)
    {
        var names = path.Split('.');
        for (var i = 0; i < names.Length - 1; i++)
        {
            var property = Property(item.GetType(), names[i]);
            var next = property.GetValue(item);
            if (next == null)
            {
                next = Activator.CreateInstance(property.PropertyType)!;
                property.SetValue(item, next);
            }
            item = next;
        }
        Property(item.GetType(), names[^1]).SetValue(item, value);
    }

    public static Type TypeOf(Type type, string path)
    {
        foreach (var name in path.Split('.'))
            type = Property(type, name).PropertyType;
        return type;
    }

    private static PropertyInfo Property(Type type, string name) =>
        type.GetProperty(name) ?? throw new ArgumentException($"{type.Name} has no property {name}.");
}
