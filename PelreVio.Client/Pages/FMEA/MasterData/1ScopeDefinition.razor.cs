using Syncfusion.Blazor.DataForm;
using PelreVio.DTO.Fmea;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;

namespace PelreVio.Client.Pages.FMEA.MasterData;

/// <summary>
/// Represents the Scope Definition page in a PelreVio application.
/// </summary>
[Authorize]
public partial class _1ScopeDefinition : ComponentBase
{
    #region Parameters
    /// <summary>
    /// The master data to be displayed.
    /// </summary>
    [Parameter]
    public FmeaMasterDataDto? MasterData { get; set; }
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
            // Only the exact names "Small" and "Medium" narrow the form; any other breakpoint
            // gives three columns.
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
    #endregion Methods
    #region Update
    /// <summary> Handle the DataForm OnUpdate event. </summary>
    private async Task HandleUpdate()
    {
        try
        {
            // Runs both on the form's update and after each date-picker change, so picking a date
            // saves at once. MasterData is assumed non-null; if it is null, the
            // NullReferenceException is caught and its message shown.
            await SmartApi.MasterDataPUTAsync(MasterData!.MasterDataId, MasterData);
        }
        catch (Exception ex)
        {
            // The error message is kept locally and is not reported back to the parent component.
            ErrorMessage = ex.Message;
        }
    }
    #endregion Update
}
