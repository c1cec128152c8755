/*
 * Exposes an Order value, implemented by the level 1, 2 and 3 failure DTOs.
 */
namespace PelreVio.DTO.Shared.Interfaces
{
    public interface IOrder
    {
        int Order { get; set; }
    }
}
