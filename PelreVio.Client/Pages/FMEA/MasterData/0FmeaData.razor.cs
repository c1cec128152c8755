using PelreVio.DTO.Fmea;
using Syncfusion.Blazor.DataForm;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Microsoft.AspNetCore.Authorization;

namespace PelreVio.Client.Pages.FMEA.MasterData;

/// <summary> 
/// Represents a form for viewing and editing the general FMEA (Failure Mode and Effects Analysis) data:
/// the subject, the FMEA ID number and the FMEA mode.
/// </summary>
[Authorize]
public partial class _0FmeaData : ComponentBase
{
    #region Parameters
    /// <summary> 
    /// The FMEA ID with the data to be displayed.
    /// </summary>
    [Parameter]
    public int FmeaId { get; set; }
    /// <summary>
    /// Provides feedback on any errors encountered.
    /// </summary>
    [Parameter]
    public string? ErrorMessage { get; set; }
    /// <summary>
    /// True if the user has write permissions.
    /// </summary>
    [Parameter]
    public bool HasWritePermissions { get; set; }
    #endregion Parameters

    #region Services
    /// <summary> The PelreVio API. </summary>
    [Inject]
    private ISmartAPI    SmartApi { get; set; }
    #endregion Services

    #region Data
    /// <summary> The FMEA data. </summary>
    private FmeaDto      Fmea { get; set; } = new FmeaDto();
    #endregion Data

    #region Layout
    /// <summary> The form step 1 column count. </summary>
    private int          formStep1ColumnCount = 3;
    #endregion Layout

    #region Methods
    /// <summary>
    /// Handles layout changes based on the provided breakpoint.
    /// </summary>
    /// <param name="activeBreakpoint">The breakpoint to update the layout for.</param>
    public void LayoutChangedhandler(string activeBreakpoint)
    {
        // Check if the active breakpoint is small and adjust the column count accordingly.
        if (activeBreakpoint == "Small")
        {
            // One column for small screens; the data form reads this value on the next render.
            formStep1ColumnCount = 1;
        }
        // Check if the active breakpoint is medium and adjust the column count accordingly.
        else if (activeBreakpoint == "Medium")
        {
            formStep1ColumnCount = 2;
        }
        // Otherwise, set the column count to 3.
        else
        {
            formStep1ColumnCount = 3;
        }
    }

    /// <summary>
    /// Loads the analysis once, when the component is first initialized, so a later change of
    /// FmeaId does not reload it.
    /// </summary>
    protected async override Task OnInitializedAsync()
    {
        try
        {
            // On failure Fmea keeps the empty FmeaDto set at declaration, so the form still
            // renders with blank fields.
            Fmea = await SmartApi.FmeaGETAsync(FmeaId);
        }
        catch (Exception ex)
        {
            // This overwrites a parameter value; the parent is not notified and replaces it on its
            // next render.
            ErrorMessage = ex.Message;
        }
        await base.OnInitializedAsync();
    }
    #endregion Methods

    #region Update
    /// <summary> Handle the DataForm OnUpdate event. </summary>
    private async Task HandleUpdate()
    {
        try
        {
            // The whole Fmea object is sent, including the mode chosen in the dropdown, keyed by
            // FmeaId, not by any ID inside the object.
            await SmartApi.FmeaPUTAsync(FmeaId, Fmea);
        }
        catch (Exception ex)
        {
            // A failed save leaves the edited values in the form, so the user can retry without
            // retyping.
            ErrorMessage = ex.Message;
        }
    }
    #endregion Update
}
