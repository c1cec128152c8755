namespace PelreVio.DTO.Global
{
    /// <summary>
    /// The level one role holds of one permission.
    /// </summary>
    public class RolePermissionDto
    {
        public int RolePermissionId { get; set; }
        public int PermissionId { get; set; }
        public int RoleId { get; set; }
        public PermissionLevelEnum Level { get; set; }
    }
}
