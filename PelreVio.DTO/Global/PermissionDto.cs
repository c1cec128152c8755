/*
 * A permission row keyed by PermissionId. It holds an ident, a description and translations of
 * both, an optional ParentId and a PermissionTypeEnum kind.
 */
using System.ComponentModel.DataAnnotations;

namespace PelreVio.DTO.Global;

public class PermissionDto
{
    [Key]
    public int PermissionId { get; set; }
    public string Ident { get; set; }   
    public string Translation { get; set; }
    public string Description { get; set; }
    public string DescriptionTranslation { get; set; }
    public int? ParentId { get; set; }
    public PermissionTypeEnum PermissionType { get; set; }
}
