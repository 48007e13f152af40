using UnityEngine;

/// <summary>
/// Gamepad input for the local craft. It removes itself when there is no local craft or no joystick
/// is connected.
/// </summary>
public class PlayerJoystick : MonoBehaviour 
{

	VehShip _player;
	bool _specialHeld;

	void Awake()
	{
		string[] names = Input.GetJoystickNames ();
	}

	// Use this for initialization
	void Start () 
	{
		_player = GetComponent<VehShip>();
		if(_player == null || _player._isGlobalPlayer == false || Input.GetJoystickNames().Length == 0)
		{
			Destroy(this);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		float vert = Input.GetAxis ("Vertical");
		float horiz = Input.GetAxis ("Horizontal");
		float speed = Input.GetAxis("Speed");

		_player._controlOrientY = vert;
		_player._controlOrientX = horiz;

		_player._controlFirePrimary = Input.GetAxis ("Fire1") >= 1;
		_player._controlFireSecodary = Input.GetAxis ("Fire2") >= 1;

		// (int) truncates speed. 1 gives 0, values in (-1,1) give 1, and -1 gives 2.
		_player._controlMoveForward = 1 - (int)speed;
		_player.Vehicle_Control_Forsage ((int)Mathf.Clamp (speed<0?0:speed, 0f, 1f));

		// Flips the special state once when the axis is pressed; holding it flips nothing more.
		bool special = Input.GetAxis("Fire3") > 0;
		if (special && !_specialHeld)
		{
			_player.Vehicle_ToogleSpecial_MP(!_player.GetSpecialStatus());
		}
		_specialHeld = special;

	}

	void DebugLogJoystickButtonPresses()
	{
		int joystick = 1;
		int button = 0;
		// Sixty codes cover three joysticks of 20 buttons each.
		int initKey = (int)KeyCode.Joystick1Button0;

		for(int i = 0; i < 60; i++)
		{
			if(Input.GetKeyDown((KeyCode)(initKey + i)))
			{
				Debug.Log("Pressed! Joystick " + joystick + " Button " 
					+ button + " @ " + Time.time);
			}

			button++;
			if(button == 20)
			{
				button = 0;
				joystick += 1;
			}
		}
	}
}
