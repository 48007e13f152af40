using System;

[Serializable]
public class LeadsFromServer
{
    public string user_id;
    public string nick;
    public string frags;
    public string fleet;
    public string status_vip;
}

[Serializable]
public class ProfileFromJson
{
    public string uid;
}

/// <summary>
/// The older version's glue to the web page: the leaders and the profile as the backend sent them.
/// </summary>
public static class Kostyl
{
    public static LeadsFromServer[] leads_from_json = new LeadsFromServer[0];

    public static ProfileFromJson profile_from_json = new ProfileFromJson();

    public static void CancelFullScreenForPopup()
    {
        UnityEngine.Screen.fullScreen = false;
    }
}
