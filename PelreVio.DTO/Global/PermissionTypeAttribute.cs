
/*
 * A field-only attribute that tags a field with one PermissionTypeEnum value, which cannot be
 * changed after construction.
 */
namespace PelreVio.DTO.Global;

[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
public class PermissionTypeAttribute : Attribute
{
    public PermissionTypeEnum PermissionType { get; }

    public PermissionTypeAttribute(PermissionTypeEnum permissionType)
    {
        PermissionType = permissionType;
    }
}
