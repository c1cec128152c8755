/*
 * Holds an integer id and a name string, the name starting empty.
 */
namespace PelreVio.DTO.Global
{
    public class CompanyDto
    {
        public int CompanyId { get; set; }
        public string Name { get; set; } = string.Empty;
    }
}
