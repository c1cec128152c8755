/*
 * Extends AuthRequest with Username and Role, both required. The Username validation message is
 * read from the AccountResource entry UsernameIsRequired.
 */
using PelreVio.Domain.Resources;
using System.ComponentModel.DataAnnotations;


namespace PelreVio.DTO.Global
{
    public class UserDto : AuthRequest
    {
        [Required(ErrorMessageResourceType = typeof(AccountResource), ErrorMessageResourceName = "UsernameIsRequired")]
        public required string Username { get; set; }

        [Required]
        public required string Role { get; set; }
    }
}
