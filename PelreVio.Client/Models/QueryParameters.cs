namespace PelreVio.Client.Models;

/// <summary>
/// The window of rows a virtualized list asks for.
/// </summary>
public class QueryParameters
{
    public int StartIndex { get; set; }
    public int PageSize { get; set; }
}
