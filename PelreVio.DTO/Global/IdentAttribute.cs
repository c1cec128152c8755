/*
 * A field-only attribute that stores one Ident string, allowing at most one per field.
 */
namespace PelreVio.DTO.Global;

[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
public class IdentAttribute : Attribute
{
    public string Ident { get; }

    public IdentAttribute(string ident)
    {
        Ident = ident;
    }
}
