/// <summary>
/// Has no members, so any value comes from a cast.
/// </summary>
public enum ObserverCameraType
{
}
