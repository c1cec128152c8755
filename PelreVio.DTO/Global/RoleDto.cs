/*
 * A role row keyed by RoleId. Ident and Translation are non-nullable, while the description and
 * its translation are optional.
 */
using System.ComponentModel.DataAnnotations;

namespace PelreVio.DTO.Global
{
    public class RoleDto
    {
        [Key]
        public int RoleId { get; set; }
        public string Ident { get; set; }
        public string Translation { get; set; }
        public string? Description { get; set; }
        public string? DescriptionTranslation { get; set; }
    }
}
