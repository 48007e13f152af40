// Stand-in for Photon Unity Networking classic (a game's server): offline, one local player.
// PhotonView.RPC dispatches the call locally, with the local player as its sender.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PhotonPlayer
{
    static readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public PhotonPlayer(int id, string name) { ID = id; this.name = name; players.Add(this); }
    public int ID { get; }
    public string name { get; set; }
    public bool isLocal => this == PhotonNetwork.player;
    public Hashtable customProperties { get; } = new Hashtable();
    public static PhotonPlayer Find(int ID) => players.FirstOrDefault(p => p.ID == ID);
    public override string ToString() => name;
}

public struct PhotonMessageInfo
{
    public PhotonMessageInfo(PhotonPlayer sender, PhotonView view) { this.sender = sender; photonView = view; }
    public PhotonPlayer sender { get; }
    public PhotonView photonView { get; }
}

public static class PhotonNetwork
{
    public static PhotonPlayer player { get; } = new PhotonPlayer(1, "");
    public static string playerName { get => player.name; set => player.name = value; }
    public static bool isMessageQueueRunning { get; set; } = true;
    public static bool offlineMode { get; set; } = true;
    /// <summary>
    /// With offlineMode on, PUN classic reports itself as connected, but here connected is always
    /// false, even though offlineMode starts true.
    /// </summary>
    public static bool connected => false;
    public static PhotonPlayer[] playerList => new[] { player };
}

public class PhotonView : Photon.MonoBehaviour
{
    public int ownerId = PhotonNetwork.player.ID;
    public PhotonPlayer owner => PhotonPlayer.Find(ownerId);
    public bool isMine => ownerId == PhotonNetwork.player.ID;

    /// <summary>Offline: every target is this client, so the method marked [RPC] runs here at once.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        var info = new PhotonMessageInfo(PhotonNetwork.player, this);
        foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (var m in mb.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(RPC), true)) continue;
                var ps = m.GetParameters();
                var args = parameters.ToList();
                if (ps.Length == args.Count + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo)) args.Add(info);
                if (ps.Length == args.Count) { m.Invoke(mb, args.ToArray()); return; }
            }
        Debug.LogError("PhotonView with ID " + ownerId + ": no method '" + methodName + "' for the RPC");
    }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go) => go.GetComponent<PhotonView>();
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
