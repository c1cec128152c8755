/*
 * Distinguishes companies (1) from sites (2), each with a Display name.
 */
namespace PelreVio.DTO.Global
{
    public enum CompanyType
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Company")] Company = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "Site")] Site = 2
    }
}
