// Stand-in for Syncfusion.Blazor's FabPosition.
namespace Syncfusion.Blazor.Buttons;

public enum FabPosition { BottomRight }
