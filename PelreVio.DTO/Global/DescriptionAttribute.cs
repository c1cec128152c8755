/*
 * A field-only attribute that stores one description string for reading by reflection, allowing at
 * most one per field.
 */
namespace PelreVio.DTO.Global;

[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
public class DescriptionAttribute : Attribute
{
    public string Description { get; }

    public DescriptionAttribute(string description)
    {
        Description = description;
    }
}
