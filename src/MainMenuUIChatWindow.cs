/*
 * Runs the main-menu chat panel: it finds the chat client, connects once the client reports it is
 * initialised, and turns each incoming line into a new message row in a scroll view. Outgoing text
 * is trimmed, checked by Censure and wrapped with the player's coloured name and a "[{0}]"
 * placeholder. Each receiver fills that placeholder with its own local time. ShowMenu is the
 * shared state that ties the rest together: it drives the open/close animation and the arrow,
 * decides whether the unread alert is raised, and allows the message sound only while the panel is
 * open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityDI;
using DraviBex.ChatClient;
using UnityEngine.UI;
using System;
using I2.Loc;

public class MainMenuUIChatWindow : MonoBehaviour
{
    [Dependency] private WarplanesConfig _config;

    private ChatClientUnity _chatBehaviour;
    private PlayerName _playerName;
    public Animator _animator;
    public RectTransform _scrollView;
    public MainMenuUiChatMessage _messageReference;

    public Image ArrowImage;

    public InputField _InputField;
    public Button _sendButtpn;
    public Scrollbar _scrollBar;
    
    public AudioClip _messageAudio;

    private MainMenuUiMainPanelBehaviour _mainMenuUiMainPanelBehaviour;

    private bool _showMenu;
    public bool ShowMenu
    {
        get { return _showMenu; }
        // Opening or closing always clears the alert on the main panel, because the player is now
        // looking at the chat toggle.
        set
        {
            _showMenu = value;
            if (ArrowImage != null)
            {
                // A negative x scale mirrors the arrow, so it points one way when the panel is
                // hidden and the other way when it is shown.
                ArrowImage.rectTransform.localScale = new Vector3(!_showMenu ? -1 : 1, 1, 1);
            }

            _animator.SetBool("Show", _showMenu);
            _mainMenuUiMainPanelBehaviour.SetChatAlertVisible(false);
        }
    }

    
	// Use this for initialization
	void Awake()
    {
        _mainMenuUiMainPanelBehaviour = FindObjectOfType<MainMenuUiMainPanelBehaviour>();
    }

	void Start ()
    {
        // Injection has to run here, before OnChatInited reads _config for the server address.
        ContainerHolder.Container.BuildUp(this);
        _playerName = FindObjectOfType<PlayerName>();
        _chatBehaviour = FindObjectOfType<ChatClientUnity>();


	    // If the client is not ready yet, connecting waits for its OnInit event; otherwise it
	    // happens at once.
	    if (_chatBehaviour.Inited == false)
	    {
	        _chatBehaviour.OnInit += OnChatInited;
	    }
	    else
	    {
	        OnChatInited();
	    }
    }
    
    private void OnChatInited()
    {
        _chatBehaviour.Init(_playerName.Name, _config.ChatServerUri, _config.ChatServerPort);
        _chatBehaviour.OnConnected += () => Debug.Log("ChatClient: Connected");
        _chatBehaviour.OnDisconnected += () => Debug.Log("ChatClient: Disconnected");
        _chatBehaviour.OnJoinChannel += (s) =>
            {
                Debug.LogFormat("ChatClient: Joined channel {0}", s);
                OnJoined(s);
            };
        _chatBehaviour.OnLeaveChannel += (s) => Debug.LogFormat("ChatClient: Left channel {0}", s);
        _chatBehaviour.OnReceiveMessage += (fromUser, message) =>
            {
                Debug.LogFormat("ChatClient: New message from {0}: {1}", fromUser, message);
                OnReciveMessage(message);
            };

        // The connect name is a fixed prefix plus the device's system language, and a new Guid is
        // made on every connect.
        _chatBehaviour.Connect("Modern Warplanes: " + Application.systemLanguage, Guid.NewGuid());

        OnReciveMessage(ScriptLocalization.Get("Try joining to chat channel..."), false);
    }

    public void OnJoined(string channel)
    {
        OnReciveMessage(ScriptLocalization.Get("You joined to") + " <color=green>" + channel + "</color> " + ScriptLocalization.Get("channel"), false);
    }

    public void OnSendChat()
    {
        string message = _InputField.text.Trim();

        if (string.IsNullOrEmpty(message))
        {
            return;
        }

	    if(Censure.IsMatches(message))
	    {
	        message = "<color=red>* CENSURE *</color>";
	    }

        // The "[{0}]" is filled by string.Format on the receiving side. Braces in the player's
        // text are doubled so that Format gives them back as single braces instead of reading them
        // as placeholders; for example "a{b}" is sent as "a{{b}}" and shown as "a{b}".
        _chatBehaviour.SendChatMessage("<color=orange>" + _playerName.Name + "</color> <color=grey>" + "[{0}] " + 
            ScriptLocalization.Get("say")
            + "</color>: " + message.Replace("{", "{{").Replace("}", "}}"), null);
        ClearInputField();
    }

    private void OnReciveMessage(string msg, bool highlight = true)
    {
        // A line counts as "from me" when the player's name appears within the first 14 +
        // name-length characters, which is the length of "<color=orange>" plus the name. For the
        // name "Ace", that is the first 17 characters, "<color=orange>Ace" on an own message.
        int myNameLength = _playerName.Name.Length;
        string nameTag = msg.Substring(0, Math.Min(msg.Length, "<color=orange>".Length + myNameLength)); //<color=orange> it white space to protect of false frase "message from {myname}"
        bool isMessageFromMe = nameTag.ToLower().Contains(_playerName.Name.ToLower());
        // Any other line that contains the name anywhere, compared case-insensitively, is tagged
        // as addressed to this player.
        bool isMessageToMe = !isMessageFromMe && msg.ToLower().Contains(_playerName.Name.ToLower());
        string nameHeader = isMessageFromMe ? "<color=grey>(" + ScriptLocalization.Get("You") + ")</color> " : string.Empty;
        if (isMessageToMe)
        {
            nameHeader = "<color=red>[" + ScriptLocalization.Get("message for you") + "]</color> ";
        }
        string time = DateTime.UtcNow.ToLocalTime().ToShortTimeString();
        // If formatting fails, for example because of an unmatched brace, the error is logged and
        // no row is added.
        try
        {
            msg = string.Format(msg, time);
            Debug.Log(msg);
            OnMessage(nameHeader + msg, highlight);
            StartCoroutine(UpdateScroll());

            if(ShowMenu && _messageAudio != null)
            {
                BB_AudioSys.instance.Play(_messageAudio, Camera.main.transform, 1f, 1f, true, false);
            }
        }
        catch(Exception ex)
        {
            Debug.LogError("Can't show chat message: " + ex);
        }
    }

    /// <summary>
    /// The scrollbar is set only after a 0.1 s wait, so the row just added has time to enter the
    /// layout before the view is moved to the scrollbar's zero end.
    /// </summary>
    IEnumerator UpdateScroll()
    {
        yield return new WaitForSeconds(0.1f);
        _scrollBar.value = 0;
    }

    private void OnMessage(string msg, bool highlight = true)
    {
        // Each message clones the _messageReference object as a new child of the scroll view. Rows
        // are only ever added here, never removed.
        GameObject message = Instantiate(_messageReference.gameObject, _scrollView.transform.position, _scrollView.transform.rotation);
        message.transform.SetParent(_scrollView, false);
        message.SetActive(true);
        var messageBehaviour = message.GetComponent<MainMenuUiChatMessage>();
        if (messageBehaviour != null)
        {
            messageBehaviour.SetMessage(msg);
        }

        // The alert is raised only for highlighted lines while the panel is closed. Local status
        // lines pass highlight = false.
        if (highlight && !ShowMenu)
        {
            _mainMenuUiMainPanelBehaviour.SetChatAlertVisible(true);
        }
    }

    #region Button Events
    private void ClearInputField()
    {
        _InputField.text = string.Empty;

    }
    public void ToogleMenu()
    {
        ShowMenu = !ShowMenu;
    }

    public void OpenSettings()
    {
        _mainMenuUiMainPanelBehaviour.OpenSettings();
    }
    #endregion
}
