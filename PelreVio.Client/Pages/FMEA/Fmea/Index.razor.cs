/*
 * Renders an authorized page that lists FMEA records. On initialization it loads every record
 * through the API, fetches the companies those records reference, and then asks the permission
 * service whether the user may write. Rendering shows an error alert if loading failed, a loading
 * notice while the list is still null, and otherwise an optional Create link and an FmeaTable
 * child. That child receives the list, companies, count and permission flag. The table's scroll
 * and delete callbacks lead back into LoadFmeas and Delete, which replace the list with a fresh
 * fetch, so the fields here are the state the table is re-rendered from.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using PelreVio.Client.Models;
using PelreVio.Client.Services;
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;

namespace PelreVio.Client.Pages.FMEA.Fmea
{
    [Authorize]
    [Route("/fmea/")]
    [InteractiveAutoRenderMode]
    public class Index : ComponentBase
    {
        [Inject] private IPermissionService PermissionService { get; set; }
        [Inject] private ISmartAPI SmartApi { get; set; }

        private List<FmeaDto>? FmeaList;
        private List<CompanyDto> CompanyList = new();
        private string errorMessage = string.Empty;

        /// <summary>
        /// Defaults to true and is overwritten by the permission check at the end of
        /// OnInitializedAsync, which runs even when loading threw.
        /// </summary>
        private bool hasWritePermissions { get; set; } = true;

        protected Virtualize<FmeaTable> ChildComponent;

        /// <summary>
        /// Set by LoadFmeas to the count of the whole fetched list.
        /// </summary>
        public int TotalSize { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "FMEA")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.AddMarkupContent(4, "<h3>FMEA</h3>");
            // The error takes precedence over everything else: once a message is set, neither the
            // Create link nor the table is rendered.
            if (errorMessage != string.Empty)
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "alert alert-danger");
                builder.OpenElement(7, "h4");
                builder.AddContent(8, errorMessage);
                builder.CloseElement();
                builder.CloseElement();
                return;
            }
            // Null means not yet loaded; an empty list counts as loaded and still renders the
            // table.
            if (FmeaList == null)
            {
                builder.AddMarkupContent(9, "<div class=\"alert alert-info\"><h4>Loading Data...</h4></div>");
                return;
            }
            if (hasWritePermissions)
            {
                builder.AddMarkupContent(10, "<a class=\"btn btn-dark\" href=\"/fmea/create\"><span class=\"oi oi-plus\" aria-hidden=\"true\"></span> Create </a>");
            }
            builder.AddMarkupContent(11, "<br>\r\n        ");
            builder.OpenComponent<FmeaTable>(12);
            builder.AddComponentParameter(13, "FmeaList", FmeaList);
            builder.AddComponentParameter(14, "CompanyList", CompanyList);
            builder.AddComponentParameter(15, "TotalSize", TotalSize);
            // LoadFmeas does not use the QueryParameters it receives, so each scroll callback
            // refetches the full list.
            builder.AddComponentParameter(16, "OnScroll", EventCallback.Factory.Create<QueryParameters>(this, LoadFmeas));
            builder.AddComponentParameter(17, "OnDeleted", EventCallback.Factory.Create<int>(this, Delete));
            builder.AddComponentParameter(18, "ErrorMessage", errorMessage);
            builder.AddComponentParameter(19, "HasWritePermissions", hasWritePermissions);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                await LoadFmeas();
                // FmeaList is non-null here because LoadFmeas either assigns it or throws. Null
                // ids are filtered out before Cast<int>, and Distinct ensures each company is
                // requested once.
                var companyIds = FmeaList.Where(f => f.CompanyId != null).Select(f => f.CompanyId).Distinct().Cast<int>().ToList();
                // With no referenced companies the API call is skipped and CompanyList stays
                // empty.
                if (companyIds.Any())
                {
                    this.CompanyList = (await SmartApi.CompaniesByIdsAsync(companyIds)).ToList();
                }
            }
            catch (Exception ex)
            {

                errorMessage = ex.Message;
            }
            // This call sits outside the try block, so a failure here propagates out of
            // OnInitializedAsync instead of becoming errorMessage.
            hasWritePermissions = await PermissionService.HasPermissionAsync(PermissionLevelEnum.Write, PermissionEnum.FmeaManagement);
        }

        private async Task LoadFmeas(QueryParameters queryParams = null)
        {
            FmeaList = (await SmartApi.FmeaAllAsync()).ToList();
            TotalSize = FmeaList.Count();
        }

        private async Task Delete(int fmeaId)
        {
            try
            {
                // The list is reloaded from the server after deleting rather than edited locally,
                // so FmeaList and TotalSize match the server. If either call throws, the page
                // switches to the error alert.
                await SmartApi.FmeaDELETEAsync(fmeaId);
                await LoadFmeas();
                StateHasChanged();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
        }

        private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
        }
    }
}
