
/*
 * A field-only attribute that names a parent PermissionCategoryEnum. The constructor always sets a
 * non-null value.
 */
namespace PelreVio.DTO.Global;

[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
public class ParentAttribute : Attribute
{
    public PermissionCategoryEnum? Parent { get; }
    public ParentAttribute(PermissionCategoryEnum parent)
    {
        Parent = parent;
    }
}
