/// <summary>
/// Holds one static flag, InverseControls, shared across the process, not saved here.
/// </summary>
public static class ControlSetting
{
    public static bool InverseControls;
}
