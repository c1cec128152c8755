using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Models;

/// <summary>
/// What a right-click picked and when; the context menus drop a record older than 500 ms.
/// </summary>
public class Lvl1RightClickParameter
{
    public DateTime TimeStamp { get; set; }
    public Lvl1FailureEffectDto Lvl1FailureEffect { get; set; } = default!;
}

public class Lvl2RightClickParameter
{
    public DateTime TimeStamp { get; set; }
    public Lvl2FailureModeDto Lvl2FailureMode { get; set; } = default!;
}

public class Lvl3RightClickParameter
{
    public DateTime TimeStamp { get; set; }
    public Lvl3FailureCauseDto Lvl3FailureCause { get; set; } = default!;
}

public class ProcessFlowRightClickParameter
{
    public DateTime TimeStamp { get; set; }
    public ProcessFlowItemDto Process { get; set; } = default!;
    public ProcessFlowItemDto SingleStep { get; set; } = default!;
}
