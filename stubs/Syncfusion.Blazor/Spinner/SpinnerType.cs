// Stand-in for Syncfusion.Blazor's SpinnerType.
namespace Syncfusion.Blazor.Spinner;

public enum SpinnerType { Bootstrap }
