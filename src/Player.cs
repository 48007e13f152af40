/*
 * Links a player to its VehShip, writes the player's team into the network owner's "team" custom
 * property, and for the local player turns input into the vehicle's control fields each frame.
 * With desktop input the mouse position is used directly. On mobile, or when the app is unfocused,
 * a screen position is built from the input handler's movement, and fire is automatic whenever a
 * target is locked and in range. Either position is converted into a steering value in [-1, 1]
 * that eases toward its target.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Game/Player")]
public class Player : MonoBehaviour
{

    public int _Team;
    /// <summary>
    /// Update and SetupVehicle use this field, not the VehShip that Start finds with GetComponent,
    /// so it must be assigned separately.
    /// </summary>
    public VehShip Vehicle;

    public bool IsGlobalPlayer;
    public bool IsNetPlayer;

    private GameObject p_targ;
    public GameObject Leaderboard;
    public bool noAITargeting;

    private InputHandler _inputHandler;
    /// <summary>
    /// Searched for lazily on first use. If the scene has none, this returns null and searches
    /// again on the next access.
    /// </summary>
    public InputHandler inputHandler
    {
        get
        {
            if (_inputHandler == null)
            {
                _inputHandler = FindObjectOfType<InputHandler>();
            }
            return _inputHandler;
        }
    }

    /// <summary>
    /// While this is false, Update skips all input. Activate is the shown way to turn it back on.
    /// </summary>
    public bool _enableControl = true;

    private void Start()
    {
        VehShip vehicle = GetComponent<VehShip>();
        if (vehicle != null)
        {
            vehicle.Pilot = this;
        }
        // The team is given at battle start and carried by the owner's "team" property.
        if (GameMode.instance != null)
        {
            GetComponent<PhotonView>().owner.customProperties["team"] = TeamInitial();
        }
        if (IsGlobalPlayer)
        {
            inputHandler.SetupVehicle( Vehicle);
            if (Application.isMobilePlatform)
            {
                // Mobile platforms always take the handler-driven branch of Update, even when
                // focused.
                MobileControls = true;
            }
            GameMode GM = GameMode.instance;
            if (GM != null)
            {
                GM.GlobalPlayer = this;
            }
            if (vehicle != null && vehicle._ship != null)
            {
                GameStatistics.OnBattleStart(vehicle._ship.GetBbItem().itemId, Utilities.GetPlayerLevel());
            }
        }
    }

    protected float InputVelocityX = 0f;
    protected float InputVelocityY = 0f;

    protected float lastInputVelocityX = 0f;
    protected float lastInputVelocityY = 0f;

    public bool MobileControls  = false;

	private void Update ()
    {
        if(_enableControl == false)
        {
            return;
        }
        if (Vehicle != null && IsGlobalPlayer)
        {
            if(Vehicle.IsObserver)
            {
                return;
            }
            float posX;
            float posY;
            float mx = 0;
            float my = 0;
            if (!MobileControls && Application.isFocused)
            {
                mx = Input.mousePosition.x;
                my = Input.mousePosition.y;
                // Convert.ToInt16 of a bool gives 0 or 1, so holding S sets this to 1.
                Vehicle._controlMoveForward = System.Convert.ToInt16(Input.GetKey(KeyCode.S));
                // D minus A gives 1, -1, or 0 when both or neither are held.
                Vehicle._controlMoveRLStraif = System.Convert.ToInt16(Input.GetKey(KeyCode.D)) - System.Convert.ToInt16(Input.GetKey(KeyCode.A));
                // Clamping to [0, 1] and casting to int gives 1 only at full axis; 0.6 becomes 0.
                Vehicle.Vehicle_Control_Forsage((int)Mathf.Clamp(Input.GetAxis("Vertical"), 0f, 1f));
                Vehicle._controlFirePrimary = Input.GetMouseButton(0);
                Vehicle._controlFireSecodary = Input.GetMouseButton(1);
                // Shift gives 1, Space gives 2 and the middle button gives 3, combined with
                // bitwise OR. Shift plus Space therefore also yields 3.
                Vehicle._controlCameraView = System.Convert.ToInt16(Input.GetKey(KeyCode.LeftShift)) 
                    | System.Convert.ToInt16(Input.GetKey(KeyCode.Space)) * 2 
                    | System.Convert.ToInt16(Input.GetMouseButton(2)) * 3;
                // GetKeyDown is true only on the frame a key goes down. Q gives 1, E gives -1 and
                // X gives 2, so Q and X pressed together give 3.
                Vehicle._controlRollStates = System.Convert.ToInt16(Input.GetKeyDown(KeyCode.Q)) 
                    - System.Convert.ToInt16(Input.GetKeyDown(KeyCode.E)) + 2* System.Convert.ToInt16(Input.GetKeyDown(KeyCode.X));
                Vehicle._controlAbilityUse = Input.GetKeyDown(KeyCode.F);
                Vehicle._controlConsumableUse = System.Convert.ToInt16(Input.GetKey(KeyCode.Alpha1));
            }
            else
            {
                // Maps movement in [-1, 1] to a pixel position around the screen centre, with
                // vertical travel scaled by 0.7. At a width of 1920, Movement.x 0.5 gives 1440.
                mx = Screen.width/2f + (Screen.width/2f) * inputHandler.Movement.x;
                my = Screen.height/2f + (Screen.height/2f) * (inputHandler.Movement.y * 0.7f);

                // In this branch primary fire and the camera view follow the lock state, with no
                // button involved.
                var fire = Vehicle.AnyTargetLocked() && Vehicle.InFireRange();
                Vehicle._controlFirePrimary = fire;
                Vehicle._controlCameraView = fire?(byte)1 : (byte)0;

                // Secondary fire is cleared on every frame in this branch.
                if (Vehicle._controlFireSecodary)
                {
                    Vehicle._controlFireSecodary = false;
                }
                   
                Vehicle.Vehicle_Control_Forsage(inputHandler.ForsageStage);
            }

            // Both branches compute the offset from the screen centre. An mx of 1440 at a width of
            // 1920 gives 480, and then t1 = 480 * 2 / 1920 = 0.5.
            if (mx > Screen.width / 2f)
            {
                posX = mx - Screen.width / 2f;
            }
            else
            {
                posX = -(Screen.width / 2f) + mx;
            }
            if (my > Screen.height / 2f)
            {
                posY = my - Screen.height / 2f;
            }
            else
            {
                posY = -(Screen.height / 2f) + my;
            }
            var t1 = Mathf.Clamp(posX * 2 / Screen.width, -1f, 1f);
            // The negation makes a point above the centre steer negative, unless InverseControls
            // flips the sign back.
            var t2 = -Mathf.Clamp(posY * 2 / Screen.height, -1f, 1f);
            if(ControlSetting.InverseControls)
            {
                t2 = -t2;
            }
            // At 10 units per second, going from 0 to 1 takes 0.1 s, which smooths sudden jumps in
            // the pointer.
            InputVelocityX = Mathf.MoveTowards(InputVelocityX, t1, 10f * Time.deltaTime);
            InputVelocityY = Mathf.MoveTowards(InputVelocityY, t2, 10f * Time.deltaTime);


            Vehicle.CenterFlying = false;
            
            Vehicle._controlOrientX = InputVelocityX;
            Vehicle._controlOrientY = InputVelocityY;
        }
    }

    /// <summary>
    /// Free-for-all picks a random team from 0 to 64999 (the upper bound is exclusive), so players
    /// almost always differ. Team deathmatch takes GetBestTeam. Any other mode keeps the current
    /// _Team. GameMode.instance must be non-null.
    /// </summary>
    public int TeamInitial()
    {
        switch(GameMode.instance.GetCurrentMode())
        {
            case (int)GameTypeMode.FREE_FOR_ALL:
                {
                    Plyer_SetTeam(Random.Range(0, 65000));
                    break;
                }
            case (int)GameTypeMode.TEAM_DM:
                {
                    Plyer_SetTeam(GameMode.instance.GetBestTeam());
                    break;
                }
        }
        return Plyer_GetTeam();
    }
     


	/// <summary>
	/// Clears both fire flags. Outside the desktop branch, Update sets primary fire again on its
	/// next run while control is enabled.
	/// </summary>
	public void OnDeath ()
    {
        if(Vehicle == null)
        {
            return;
        }
        Vehicle._controlFirePrimary = false;
        Vehicle._controlFireSecodary = false;
    }

    public void Plyer_SetTeam(int team)
    {
        this._Team = team;
    }

    public int Plyer_GetTeam()
    {
        return _Team;
    }

    public void Activate()
    {
        _enableControl = true;
    }
}
