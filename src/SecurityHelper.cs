using System.Runtime.InteropServices;

public static class SecurityHelper
{
    /// <summary>
    /// The same four bytes read as int, uint or float.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct Converter
    {
        [FieldOffset(0)] public int @int;
        [FieldOffset(0)] public uint @uint;
        [FieldOffset(0)] public float @float;
    }

    public static Converter converter;
}
