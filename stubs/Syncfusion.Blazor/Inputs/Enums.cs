// Stand-in for Syncfusion.Blazor's input enums and NumericTextBoxModel (the settings a grid's numeric editor takes).
namespace Syncfusion.Blazor.Inputs;

public enum FloatLabelType { Auto }

public enum InputType { Text, Password }

public class NumericTextBoxModel<TValue>
{
    public decimal Step { get; set; } = 1;
    public bool ShowSpinButton { get; set; } = true;
}
