// Stand-in for the settings, enums and editor parameters of the Syncfusion.Blazor grid.
namespace Syncfusion.Blazor.Grids
{
    using Microsoft.AspNetCore.Components;

    public enum EditMode
    {
        Normal,
        Batch,
        Dialog,
    }

    public enum EditType
    {
        DefaultEdit,
        DropDownEdit,
        NumericEdit,
    }

    public enum ColumnType
    {
        None,
        Number,
    }

    public enum TextAlign
    {
        Left,
        Center,
    }

    public enum FilterType
    {
        Menu,
    }

    /// <summary>Rules checked when an edited value is saved.</summary>
    public class ValidationRules
    {
        public bool Required { get; set; }

        public bool Number { get; set; }
    }

    /// <summary>Child of SfGrid: the edit mode and what may be edited.</summary>
    public class GridEditSettings : ComponentBase
    {
        private object? signature;

        [CascadingParameter] internal IGridParent? Grid { get; set; }

        [Parameter] public EditMode Mode { get; set; }

        [Parameter] public bool AllowAdding { get; set; }

        [Parameter] public bool AllowEditing { get; set; }

        [Parameter] public bool AllowDeleting { get; set; }

        /// <summary>Accepted; batch saves are never confirmed here.</summary>
        [Parameter] public bool ShowConfirmDialog { get; set; }

        [Parameter] public bool ShowDeleteConfirmDialog { get; set; }

        protected override void OnParametersSet()
        {
            Grid?.SetEditSettings(this);
            var current = (Mode, AllowAdding, AllowEditing, AllowDeleting, ShowDeleteConfirmDialog);
            if (!current.Equals(signature))
            {
                signature = current;
                Grid?.ChildChanged();
            }
        }
    }

    /// <summary>Accepted for the markup that gives it; the stand-in grid does not filter.</summary>
    public class GridFilterSettings : ComponentBase
    {
        [Parameter] public FilterType Type { get; set; }
    }

    /// <summary>Editor parameters of a column (EditorSettings).</summary>
    public interface IEditorSettings
    {
    }

    public class DropDownEditCellParams : IEditorSettings
    {
        public DropDowns.DropDownListModel<object, object>? Params { get; set; }
    }

    public class NumericEditCellParams : IEditorSettings
    {
        public Inputs.NumericTextBoxModel<object>? Params { get; set; }
    }

    /// <summary>Argument of ExportToExcelAsync.</summary>
    public class ExcelExportProperties
    {
        public IEnumerable<object>? DataSource { get; set; }
    }
}

namespace Syncfusion.Blazor.DropDowns
{
    /// <summary>Drop-down settings as a grid column's editor parameters (DropDownEditCellParams).</summary>
    public class DropDownListModel<TValue, TItem>
    {
        public IEnumerable<TItem>? DataSource { get; set; }

        public bool AllowFiltering { get; set; }

        public bool ShowClearButton { get; set; }
    }
}
