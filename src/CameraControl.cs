/// <summary>
/// The camera's post effects; the renderer's part keeps the contrast values.
/// </summary>
public class CameraControl
{
    public static CameraControl instance = new CameraControl();

    public float Contrast { get; private set; }
    public float Contrast2 { get; private set; }

    public void SetContrastStr(float value) { Contrast = value; }

    public void SetContrastStr2(float value) { Contrast2 = value; }
}
