/// <summary>
/// The camera's post effects: the renderer's part, which no frame here draws.
/// </summary>
public class CameraControl
{
    public static CameraControl instance = new CameraControl();

    public void SetContrastStr(float value) { }

    public void SetContrastStr2(float value) { }
}
