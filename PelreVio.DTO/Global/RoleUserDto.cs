/*
 * Links a user to a role within one company, keyed by RoleUserId, with an optional validity
 * window. UserId must be set when the object is created.
 */
using System.ComponentModel.DataAnnotations;

namespace PelreVio.DTO.Global
{
    public class RoleUserDto
    {
        [Key]
        public int RoleUserId { get; set; }
        public int RoleId { get; set; }
        public required string UserId { get; set; }
        public int CompanyId { get; set; }
        public DateTime? ValidityFrom { get; set; }
        public DateTime? ValidityTo { get; set; }
    }
}
