/*
 * Shows the parameter links of one FMEA in a Syncfusion grid that BuildRenderTree builds in code,
 * with adding, editing and deleting handled by the nested ParameterLinkDataAdapter.
 * RefreshComponent writes FmeaId, CompanyId, parameter type and mode into the shared Query under
 * fixed key names. The grid sends that query with each read, and ReadAsync takes the same keys
 * back out to call the API. The adapter keeps the last list it read and patches it after each
 * insert, delete and update. HasWritePermissions decides whether the toolbar appears, and Locked
 * decides whether the edit operations are allowed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using PelreVio.DTO.Fmea;
using Microsoft.Extensions.Localization;
using PelreVio.Translations;
using Microsoft.AspNetCore.Authorization;
namespace PelreVio.Client.Pages.FMEA.Parameter
{
    /// <summary>
    /// Only authorized users can render the component, and it runs in interactive auto mode through
    /// the private attribute class declared at the end.
    /// </summary>
    [Authorize]
    [ParameterTable.InteractiveAutoRenderModeAttribute]
    public class ParameterTable : ComponentBase
    {
        [Inject] IStringLocalizer<GlobalTranslations> Localizer { get; set; } = default!;

        [Inject] private ISmartAPI SmartApi { get; set; } = default!;

        /// <summary>
        /// Set by the reference capture during rendering, so it is still null when OnInitialized
        /// first calls RefreshComponent, and that call skips the grid refresh.
        /// </summary>
        SfGrid<ParameterLinkDto>? grid;

        [Parameter]
        public int FmeaId { get; set; }
        [Parameter]
        public int? CompanyId { get; set; } // for copying, reading entries from foreign company

        [Parameter]
        public ParameterTypeEnum ParameterType { get; set; }
        [Parameter]
        public FmeaModeEnum? FmeaMode { get; set; }
        /// <summary>
        /// Rebuilt from the enum names on every access, leaving out Invalid. The Visibility editor
        /// parses the chosen string back with Enum.Parse, so each entry must be an exact enum name.
        /// </summary>
        public List<string> VisibilityOptions => Enum.GetValues(typeof(ParameterVisiblityEnum))
                .Cast<ParameterVisiblityEnum>()
                .Where(e => e != ParameterVisiblityEnum.Invalid)
                .Select(v => v.ToString())
                .ToList();

        [Parameter]
        public bool Locked { get; set; }

        [Parameter]
        public bool HasWritePermissions { get; set; }

        /// <summary>
        /// The grid sends this as its Query, and its Params are the only values ReadAsync receives
        /// from this component.
        /// </summary>
        public Query AdditionalParams = new Query();
        /// <summary>
        /// RefreshComponent writes these key names and ReadAsync reads them, so both sides must use
        /// the same constant.
        /// </summary>
        private const string ParamFmeaId = "FmeaId";
        private const string ParamCompanyId = "CompanyId";
        private const string ParamParameterType = "ParameterType";
        private const string ParamFmeaMode = "FmeaMode";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<ParameterLinkDto>>(0);
            builder.AddComponentParameter(1, "Query", AdditionalParams);
            builder.AddComponentParameter(2, "AllowPaging", false);
            // A null toolbar hides all the toolbar buttons, while Locked separately disables
            // adding, editing and deleting in the edit settings below.
            builder.AddComponentParameter(3, "Toolbar", HasWritePermissions ? new string[] { "Add", "Edit", "Delete", "Update", "Cancel" } : null);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<SfDataManager>(5);
                gridContent.AddComponentParameter(6, "Key", FmeaId.ToString());
                gridContent.AddComponentParameter(7, "AdaptorInstance", typeof(ParameterLinkDataAdapter));
                // With the custom adaptor, every read, insert, update and delete of this grid goes
                // through ParameterLinkDataAdapter rather than a remote URL.
                gridContent.AddComponentParameter(8, "Adaptor", Adaptors.CustomAdaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridEvents<ParameterLinkDto>>(10);
                // New rows are stamped with this component's FmeaId and CompanyId before the
                // insert is posted.
                gridContent.AddComponentParameter(11, "RowCreating", EventCallback.Factory.Create<RowCreatingEventArgs<ParameterLinkDto>>(this, RowCreatingHandler));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridEditSettings>(13);
                gridContent.AddComponentParameter(14, "AllowAdding", !Locked);
                gridContent.AddComponentParameter(15, "AllowEditing", !Locked);
                gridContent.AddComponentParameter(16, "AllowDeleting", !Locked);
                gridContent.AddComponentParameter(17, "Mode", EditMode.Normal);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(19);
                gridContent.AddAttribute(20, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(21);
                    columns.AddComponentParameter(22, "Field", "ParameterLinkId");
                    columns.AddComponentParameter(23, "HeaderText", "ID");
                    columns.AddComponentParameter(24, "Visible", false);
                    // RemoveAsync and UpdateAsync find cached rows by this hidden primary key.
                    columns.AddComponentParameter(25, "IsPrimaryKey", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(27);
                    columns.AddComponentParameter(28, "Field", "ParameterId");
                    columns.AddComponentParameter(29, "Visible", false);
                    columns.AddComponentParameter(30, "HeaderText", "Parameter ID");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(32);
                    // The field path reaches into the nested Parameter object, so a row with a
                    // null Parameter shows an empty cell.
                    columns.AddComponentParameter(33, "Field", "Parameter.Value");
                    columns.AddComponentParameter(34, "HeaderText", "Value");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(36);
                    columns.AddComponentParameter(37, "Field", "Parameter.Visibility");
                    columns.AddComponentParameter(38, "HeaderText", "Visibility");
                    columns.AddAttribute(39, "EditTemplate", (RenderFragment<object>)(context => editor =>
                    {
                        editor.OpenComponent<SfDropDownList<string, string>>(40);
                        editor.AddComponentParameter(41, "DataSource", VisibilityOptions);
                        // When Parameter is null the Value is null, so the dropdown starts with
                        // nothing selected.
                        editor.AddComponentParameter(43, "Value", ((ParameterLinkDto)context).Parameter?.Visibility.ToString());
                        // If the row has no Parameter, the handler creates an empty ParameterDto
                        // before setting Visibility from the parsed string.
                        editor.AddComponentParameter(44, "ValueChanged", EventCallback.Factory.Create<string>(this, value => (((ParameterLinkDto)context).Parameter ??= new ParameterDto()).Visibility = Enum.Parse<ParameterVisiblityEnum>(value)));
                        editor.CloseComponent();
                    }));
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(42, value => grid = (SfGrid<ParameterLinkDto>)value);
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // The Query must be filled before the grid's first read, because otherwise ReadAsync
            // finds no parameter type.
            RefreshComponent();

            base.OnInitialized();
        }

        // call from external forms "RefreshComponent()"
        public void RefreshComponent(ParameterTypeEnum? parameterType = null, bool? locked = null)
        {
            // These calls rewrite the four entries with the current parameter values before the
            // grid re-reads its data.
            AdditionalParams.AddParams(ParamFmeaId, FmeaId);
            AdditionalParams.AddParams(ParamCompanyId, CompanyId);
            // A parameterType argument takes the place of the bound ParameterType in the query
            // until the next call.
            AdditionalParams.AddParams(ParamParameterType, parameterType ?? ParameterType);
            AdditionalParams.AddParams(ParamFmeaMode, FmeaMode);

            grid?.Refresh();
        }

        public void RowCreatingHandler(RowCreatingEventArgs<ParameterLinkDto> args)
        {
            args.Data.FmeaId = FmeaId;
            args.Data.CompanyId = CompanyId;
        }

        /// <summary>
        /// Does the data work for the grid, calling the API for each operation and keeping the last
        /// list it fetched.
        /// </summary>
        public class ParameterLinkDataAdapter : DataAdaptor
        {
            readonly ISmartAPI SmartApi;
            readonly IStringLocalizer<GlobalTranslations> Localizer;
            /// <summary>
            /// One list per adapter instance, that is per circuit or browser, as the adapter is a
            /// scoped service; the tables of one page share it.
            /// Insert, remove and update edit this cached list so the grid reflects changes without
            /// re-reading from the API.
            /// </summary>
            List<ParameterLinkDto>? parameterLinkList;
            public ParameterLinkDataAdapter(ISmartAPI smartAPI, IStringLocalizer<GlobalTranslations> localizer)
            {
                SmartApi = smartAPI;
                Localizer = localizer;
            }

            /// <summary>
            /// Reads the query keys, fetches a fresh list when a valid parameter type is present,
            /// replaces translated values, and then sorts, skips and takes in that order.
            /// </summary>
            public override async Task<object?> ReadAsync(DataManagerRequest dataManagerRequest, string? key = null)
            {
                dataManagerRequest.Params.TryGetValue(ParamFmeaId, out object? fmeaId);
                dataManagerRequest.Params.TryGetValue(ParamCompanyId, out object? companyId);
                dataManagerRequest.Params.TryGetValue(ParamParameterType, out object? parameterType);
                dataManagerRequest.Params.TryGetValue(ParamFmeaMode, out object? fmeaMode);
                // If the type key is absent or Invalid, there is no API call and the previously
                // cached list is used again.
                if (parameterType != null && (ParameterTypeEnum)parameterType != ParameterTypeEnum.Invalid)
                    parameterLinkList = (await SmartApi.ParameterLinkAllAsync((ParameterTypeEnum)parameterType, (FmeaModeEnum?)fmeaMode, (int)fmeaId!, (int?)companyId)).ToList();

                // Each parameter that has a Translation key gets its displayed Value overwritten
                // with the localized text. This changes the cached objects themselves.
                if (parameterLinkList != null && parameterLinkList.Count > 0)
                    foreach (var item in parameterLinkList)
                        if (!string.IsNullOrEmpty(item.Parameter?.Translation))
                            item.Parameter!.Value = Localizer[item.Parameter.Translation].Value;
                var data = (IEnumerable<ParameterLinkDto>)parameterLinkList!;

                if (dataManagerRequest.Sorted?.Count > 0) //Sorting
                {
                    data = DataOperations.PerformSorting(data, dataManagerRequest.Sorted);
                }
                // Skip runs before Take, so with Skip 10 and Take 10 on 25 rows, rows 11 to 20 are
                // returned.
                if (dataManagerRequest.Skip != 0)
                {
                    data = DataOperations.PerformSkip(data, dataManagerRequest.Skip);
                }
                if (dataManagerRequest.Take != 0)
                {
                    data = DataOperations.PerformTake(data, dataManagerRequest.Take);
                }

                // Count is the size of the whole cached list, not of the page. For example, with
                // 25 rows, Skip 10 and Take 10, ten rows are returned with a Count of 25.
                return dataManagerRequest.RequiresCounts ? new DataResult() { Result = data, Count = parameterLinkList!.Count } : data;
            }

            /// <summary>
            /// Posts the new link and adds the object the API returns to the cache. The row is
            /// added only if a list has already been read.
            /// </summary>
            public override async Task<object?> InsertAsync(DataManager dataManager, object? value, string? key)
            {
                ParameterLinkDto? obj = await SmartApi.ParameterLinkPOSTAsync(value as ParameterLinkDto);
                if (obj != null && parameterLinkList != null)
                    parameterLinkList.Add(obj);
                return obj;
            }

            /// <summary>
            /// The grid passes the primary key as value, so it is cast to int. After the API
            /// delete, every cached row with that ParameterLinkId is dropped.
            /// </summary>
            public override async Task<object?> RemoveAsync(DataManager dataManager, object? value, string? keyField, string? key)
            {
                int id = (int)value!;
                await SmartApi.ParameterLinkDELETEAsync(id, true);
                parameterLinkList!.RemoveAll(d => d.ParameterLinkId == id);
                return value;
            }

            /// <summary>
            /// After the PUT, the edited object replaces the cached row at the same index, so the
            /// row order stays the same. First throws InvalidOperationException if no cached row
            /// has that id.
            /// </summary>
            public override async Task<object?> UpdateAsync(DataManager dataManager, object value, string? keyField, string? key)
            {
                var data = value as ParameterLinkDto;
                await SmartApi.ParameterLinkPUTAsync(data!.ParameterLinkId, data);
                var item = parameterLinkList!.First(i => i.ParameterLinkId == data.ParameterLinkId);
                parameterLinkList[parameterLinkList.IndexOf(item)] = data;
                return value;
            }
        }

        /// <summary>
        /// Supplies InteractiveAuto as the render mode for the component marked with this
        /// attribute.
        /// </summary>
        private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
        }
    }
}
