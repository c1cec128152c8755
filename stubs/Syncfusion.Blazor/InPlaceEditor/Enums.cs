// Stand-in for Syncfusion.Blazor's in-place editor enums.
namespace Syncfusion.Blazor.InPlaceEditor;

public enum EditableType { EditIconClick }

public enum RenderMode { Inline }
