/// <summary>
/// Holds a fixed set of colour filters as eight-digit hex strings, the same form
/// GameSettings.ColorFilter stores.
/// </summary>
public class ColorFilterDataTemp
{
    public static readonly string[] COLOR_FILTER = { "FFFFFFFF", "FFD9A6FF", "B3D9FFFF", "C6FFB3FF", "FFB3D9FF" };
}
