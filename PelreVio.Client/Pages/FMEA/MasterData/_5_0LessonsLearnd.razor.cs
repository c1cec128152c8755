/*
 * Edits the top-level lessons-learned record for comparable products. It changes the form's column
 * count with the layout breakpoint and saves the whole record with a PUT.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using PelreVio.DTO;
using System;
using static System.Net.WebRequestMethods;
using PelreVio.DTO.Fmea;
using Syncfusion.Blazor.SplitButtons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Navigations;
using Newtonsoft.Json;
using Syncfusion.Blazor.TreeGrid;

namespace PelreVio.Client.Pages.FMEA.MasterData;

[Authorize]
public partial class _5_0LessonsLearnd : ComponentBase
{
    [Parameter] public FmeaMDLLComparableProductsDto LessonsLearnd { get; set; } = null!;
    [Parameter] public bool HasWritePermissions { get; set; }
    [Parameter] public string? ErrorMessage { get; set; }

    [Inject] private ISmartAPI SmartApi { get; set; } = null!;

    private int formStep1ColumnCount = 3;

    /// <summary>
    /// "Small" gives one column, "Medium" two, and any other breakpoint three.
    /// </summary>
    public void LayoutChangedhandler(string activeBreakpoint)
    {
        if (activeBreakpoint == "Small")
        {
            formStep1ColumnCount = 1;
        }
        else if (activeBreakpoint == "Medium")
        {
            formStep1ColumnCount = 2;
        }
        else
        {
            formStep1ColumnCount = 3;
        }
    }

    protected override async Task OnInitializedAsync()
    {

    }

    /// <summary>
    /// Sends the whole record. If the call fails, the exception message goes into the ErrorMessage
    /// parameter instead of being thrown.
    /// </summary>
    private async Task HandleUpdate()
    {
        try
        {
            await SmartApi.MDLLComparableProductsPUTAsync(LessonsLearnd.Id, LessonsLearnd);
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message;
        }
    }
}
