/*
 * Loads, generates and saves the local player's name under one PlayerPrefsExtended key. Each
 * assignment through Name also copies it to PhotonNetwork.playerName while the flag is set. Awake
 * loads the stored name; if none is stored and the instruction is GenerateRandomName, a name is
 * generated and saved at once, and otherwise Name stays null.
 */
using UnityEngine;

public class PlayerName : MonoBehaviour {
    public const string DEFAULT_PLAYER_NAME = "Player";
    public const string PLAYER_NAME_PREFIX = "Player.Name";

    public PlayerNameInstructions _instructions;

    private string _name;
    public bool _affectPhotonPlayerName = true;

    public string Name {
        get {
            return _name;
        }
        private set {
            _name = value;
            OnNameChanged(_name);
        }
    }

    void Awake () {
        Load();
    }

    void OnNameChanged(string newName) {
        if (_affectPhotonPlayerName) {
            PhotonNetwork.playerName = newName;
        }
    }

    public void Load() {

        if (PlayerPrefsExtended.HasKey(PLAYER_NAME_PREFIX)) {
            Name = PlayerPrefsExtended.GetString(PLAYER_NAME_PREFIX);
        } else {
            // Any other instruction leaves the name unset and saves nothing.
            switch (_instructions) {
                case PlayerNameInstructions.GenerateRandomName:
                    GenerateName();
                    break;
            }
        }
    }

    void GenerateName() {

        string generatedName = DEFAULT_PLAYER_NAME;

        // The exclusive maximum gives 0 to 9998, appended without zero padding, so 42 yields
        // "Player42".
        int padding = Random.Range(0, 9999);
        generatedName += padding;

        SetName(generatedName);
    }

    public void SetName(string playerName) {
        Name = playerName;
        Save();
    }

    public void Save() {
        PlayerPrefsExtended.SetString(PLAYER_NAME_PREFIX, Name);


    }
}
