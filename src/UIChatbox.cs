/*
 * Photon chat panel. Every received AddMessage RPC adds a message to ChatGrid with a coloured
 * sender tag, then checks the text for admin commands. Kick, ban and mute are carried out by each
 * receiving client against itself, and only when its own player name matches the command's target.
 * Update counts down the mute and, while not muted, sends Enter to SelectChat(false).
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIChatbox : Photon.MonoBehaviour
{
    public UIChatMessage MessagePrefab;
    public GameObject ChatGrid;
    public GameObject Slider;
    public GameObject ChatEnabling;
    public GameObject ChatInput;
    public float ChatMute = 0;// оставшееся время мута

    private const float ChatMuteMax = 2 * 60; // 2 минуты

    void Start()
    {
    }

    /// <summary>
    /// Time.deltaTime is scaled, so the mute countdown follows Time.timeScale; while ChatMute stays
    /// above zero, Enter is ignored.
    /// </summary>
    void Update()
    {
        if (ChatMute <= 0) // если мут закончился
        {
            if (Input.GetKeyDown(KeyCode.Return)) // если нажата клавиша Enter
            {
                SelectChat(false); // выбрать чат
            }
        }
        else
        {
            ChatMute -= Time.deltaTime; // счетчик времени
        }
    }

    public void SelectChat(bool state) // выбрать чат
    {
        // Requires a VehShip component on the global player object.
        GameObject plGO = BB_PlayerInfo.instance.GetGlobalPlayer(); // получить глобального игрока
        if (plGO != null) // если игрок существует
        {
            plGO.GetComponent<VehShip>().SetChatBlock(state); // установить блок чата
        }
    }

    public bool GetSelectChat()
    {
        return false;
    }

    /// <summary>
    /// The "mod" property is checked before "vip", so a sender with both shows the ADMIN tag. The
    /// sender is written into the tag through its string form.
    /// </summary>
    [RPC]
    public void AddMessage(string msg, PhotonMessageInfo info)
    {
        string fullmsg;
        UIChatMessage chatm = Instantiate(MessagePrefab, Vector3.zero, Quaternion.identity); // создаем сообщение из чата

        PhotonPlayer sender = info.sender;
        
        if (Convert.ToBoolean(sender.customProperties["mod"]))
        {
            fullmsg = "<color=#ff0000>[" + sender + "] [ADMIN]</color> " + msg;
        }
        else if (Convert.ToBoolean(sender.customProperties["vip"]))
        {
            fullmsg = "<color=#ffff00>[" + sender + "] [VIP]</color> " + msg;
        }
        else
        {
            fullmsg = "<color=#0098ff>[" + sender + "]</color> " + msg;
        }

        chatm.ChatMessage.text = fullmsg;
        // Setting transform.parent keeps the world transform, so local position and scale are
        // reset afterwards to place the message in the grid.
        chatm.transform.parent = ChatGrid.gameObject.transform;
        chatm.transform.localPosition = Vector3.zero;
        chatm.transform.localScale = Vector3.one;

        // Commands take effect only when the sender has the "mod" property, not when the local
        // player does.
        CheckCommand(msg, Convert.ToBoolean(info.sender.customProperties["mod"])); // выполняем команду если она есть
    }

    /// <summary>
    /// Photon adds the PhotonMessageInfo parameter on each receiver, so only the text is sent.
    /// </summary>
    private void SendChat(PhotonTargets target, string chatInput)
    {
        photonView.RPC("AddMessage", target, chatInput);
    }

    private void SetChatMute(float muteTime)
    {
        ChatMute = muteTime;
    }

    /// <summary>
    /// Removes every "v " substring and trims the result: "!k Pilot" with "!k" gives "Pilot".
    /// </summary>
    private string GetCmdValue(string cmd, string v)
    {
        return cmd.Replace(v + " ", string.Empty).Trim();
    }

    /// <summary>
    /// Messages of two characters or fewer are ignored, and the first two characters pick the
    /// command. The name comparison is exact and case-sensitive. Example: "!m Pilot" from a mod
    /// mutes only the client whose PhotonNetwork.playerName is "Pilot".
    /// </summary>
    private void CheckCommand(string cmd, bool isAdmin)
    {
        string plname;
        string cmd2 = string.Empty;

        if (cmd.Length > 2)
        {
            cmd2 = cmd.Substring(0, 2);

            if (isAdmin)
            {
                switch (cmd2)
                {
                    case ("!k"):
                        {
                            // команда кика
                            plname = GetCmdValue(cmd, "!k");
                            Debug.Log(plname);
                            if (PhotonNetwork.playerName == plname) // если ник в чате равен нику в сети
                            {
                                Debug.Log("KICK: " + plname);
                                bBPhotonGame.instance.Kick();
                            }
                        }
                        break;

                    case ("!b"):
                        {
                            // команда бана
                            plname = GetCmdValue(cmd, "!b");
                            Debug.Log(plname);
                            if (PhotonNetwork.playerName == plname) // если ник в чате равен нику в сети
                            {
                                Debug.Log("BAN: " + plname);
                                bBPhotonGame.instance.Ban();
                            }
                        }
                        break;

                    case ("!m"):
                        {
                            // команда мута на 2 минуты
                            plname = GetCmdValue(cmd, "!m");
                            Debug.Log(plname);
                            if (PhotonNetwork.playerName == plname) // если ник в чате равен нику в сети
                            {
                                Debug.Log("Mute: " + plname);
                                SetChatMute(ChatMuteMax);// мутим чат на 2 минуты
                            }
                        }
                        break;
                }
            }
        }
    }
}
