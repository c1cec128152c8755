/*
 * One login record keyed by UserLoginLogId. UserId must be set when the object is created, and
 * both addresses are held as IPAddress objects rather than text.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;

namespace PelreVio.DTO.Global
{
    public class LoginLogDto
    {
        [Key]
        public int UserLoginLogId { get; set; }
        public required string UserId { get; set; }
        public DateTime LoginDate { get; set; }
        public IPAddress LoginRemoteIP { get; set; } //klient gép ip címe
        public IPAddress LoginIP { get; set; } //szerver ip címe
        public string? Browser { get; set; }
    }
}
