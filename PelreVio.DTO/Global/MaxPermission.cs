
/*
 * Maps each company id to a permission level for one PermissionId; the map may be null.
 */
namespace PelreVio.DTO.Global;

public class MaxPermission
{
    public int PermissionId { get; set; }
    public Dictionary<int, PermissionLevelEnum>? LevelByCompany { get; set; }
}
