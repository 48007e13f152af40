/*
 * Drives observer cameras. The base class switches the attached Camera and AudioListener on and
 * off together and, while enabled, sways the camera around the pose it had at Start using sine and
 * cosine offsets of game time. The kill-camera subclass rebuilds its vehicle list from
 * GameMode.instance.Targets every Update and picks a vehicle whose _isGlobalPlayer flag is false
 * by a wrapping index. In LateUpdate it orbits that vehicle by mouse or touch input at a clamped
 * distance. LateUpdate runs after Update, so whenever a target is set, the orbit pose replaces the
 * sway written earlier in the same frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ObserverCamera : MonoBehaviour
{
    public ObserverCameraType ObserverType;

    private Camera _camera;
    private AudioListener _audioListener;
    private Vector3 DefaultRotation;
    private Vector3 DefaultPosition;

    public string AnimationTriggerName = "FlyAnimation";

    private bool _enabled = true;

	public bool CameraDreif = true;

    /// <summary>
    /// The setter pushes the flag to both components through the lazy getters, so both are expected
    /// on this GameObject.
    /// </summary>
    protected bool Enabled
    {
        get { return _enabled; }
        set
        {
            _enabled = value;
            Camera.enabled = _enabled;
            AudioListener.enabled = _enabled;
        }
    }

    private Camera Camera { get { return _camera ?? (_camera = GetComponent<Camera>()); } }

    private AudioListener AudioListener { get { return _audioListener ?? (_audioListener = GetComponent<AudioListener>()); }}

    public void StartObserve()
    {
        Enabled = true;
    }

    public void StopObserve()
    {
        Enabled = false;
    }

    /// <summary>
    /// The sway in Update is always centred on this recorded pose, even if the object is moved
    /// after Start.
    /// </summary>
    protected virtual void Start()
    {
		DefaultPosition = transform.position;
		DefaultRotation = transform.rotation.eulerAngles;
    }

    protected virtual void Update()
    {
		if (!Enabled)
			return;
			
		if (!CameraDreif) {
			return;
		}
		
		// The offsets stay within ±0.5, ±1/3 and ±1, with periods of 6π, 4π and 8π seconds. At
		// Time.time 0 they are x=0, y=0.333 and z=0, so the camera sits 0.333 along X and is
		// pitched 0.333 degrees. The rotation reuses the same numbers as degrees, with yaw
		// doubled.
		float x = Mathf.Sin(Time.time/3f)/2f;
		float y = Mathf.Cos(Time.time/2f)/3f;
		float z = Mathf.Sin(Time.time/4f);
		transform.position = new Vector3(DefaultPosition.x + y, DefaultPosition.y + x, DefaultPosition.z + z);
		transform.rotation = Quaternion.Euler(DefaultRotation.x + y, DefaultRotation.y + x*2f, DefaultRotation.z + z);
    }

    public string GetAnimationTriggerName()
    {
        return AnimationTriggerName;
    }
}

public class ObserverKillCameraBehaviour : ObserverCamera
{
    public Transform target;
    public float distance = 10f;
    public float xSpeed = 150f;
    public float ySpeed = 50f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    public float xMinLimit = -360f;
    public float xMaxLimit = 360f;
    public float distanceMin = 0.5f;
    public float distanceMax = 15f;
    public Vector3 offset = new Vector3(0, 1.5f, 0);
    public LayerMask IgnoreLayers;

    private Vector3 position;
    private Vector3 targetpos;
    private Quaternion rotation;
    
    /// <summary>
    /// Orbit yaw (x) and pitch (y) in degrees; Start seeds them crosswise from the euler Y and X
    /// angles.
    /// </summary>
    private float x;
    private float y;

    /// <summary>
    /// Indexes the filtered list built in GetNextObserverPlayer, not _allPlayersList.
    /// </summary>
    private int _currentPlayerIndex = 0;
    public VehShip _currentPlayerTarger;
    public List<VehShip> _allPlayersList = new List<VehShip>();

    protected override void Start()
    {
        base.Start();

        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
    }

    /// <summary>
    /// Passes false, so the index is not advanced, although the call still writes the log line.
    /// </summary>
    public bool CanEnableKillCamera()
    {
        return GetNextObserverPlayer(false) != null;
    }

	/// <summary>
	/// Builds a list of the vehicles whose _isGlobalPlayer is false and returns null, leaving the
	/// index unchanged, when that list is empty. Otherwise it optionally advances the index with
	/// wrap-around: with 3 candidates, index 2 becomes 3 and then 0.
	/// </summary>
	public VehShip GetNextObserverPlayer(bool calculateNextCamera)
	{
		var allPlayers = _allPlayersList;

		List<VehShip> mobsList = new List<VehShip>();
		foreach (var p in allPlayers)
		{
			if (p._isGlobalPlayer)
				continue;
			
			mobsList.Add(p);
		}

		int allMobsCount = mobsList.Count;
		if (allMobsCount == 0)
			return null;

		if (calculateNextCamera)
		{
			_currentPlayerIndex++;
			if (_currentPlayerIndex >= allMobsCount)
				_currentPlayerIndex = 0;
		}

		// Covers a list that shrank since the last call. For example, index 4 with 2 candidates
		// resets to 0.
		if (_currentPlayerIndex >= allMobsCount)
			_currentPlayerIndex = 0;

		var player = mobsList[_currentPlayerIndex];

		Debug.Log("Observe kill camera on player: " + player.name);
		
		return player;
	}

    public void NextPlayerTarget()
    {
        var next = GetNextObserverPlayer(true);
        if (next == null)
            return;

        SetPlayerTarget(next);
    }

    /// <summary>
    /// Passing null clears target, which makes LateUpdate return early.
    /// </summary>
    public void SetPlayerTarget(VehShip player)
    {
        target = player != null ? player.transform : null;
        _currentPlayerTarger = player;
    }

    /// <summary>
    /// The list is rebuilt each frame, skipping null targets and targets with no vehicle.
    /// NextPlayerTarget advances before reading, so with two or more candidates the first pick is
    /// the second entry. While a target is held, its _Optimize is set to false every frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        _allPlayersList.Clear();
		foreach (var target in GameMode.instance.Targets)
		{
			if (target == null)
				continue;
			
			var player = target.GetVehicle();
			if (player == null)
				continue;
			
			_allPlayersList.Add(player);
		}

        if (Enabled)
		{
			if (_currentPlayerTarger == null)
				NextPlayerTarget();
			else
				_currentPlayerTarger._Optimize = false;			
		}
    }

      void LateUpdate()
      {
        if (!Enabled)
            return;

          if (target == null)
              return;

      	// With exactly two touches, a pinch changes distance. If the fingers were 200 px apart and
      	// are now 150, the difference is 50 and distance grows by 10 before it is clamped to
      	// [distanceMin, distanceMax]. Any other count rotates by the first touch's raw pixel
      	// delta, without xSpeed or ySpeed.
      	if (Application.isMobilePlatform)
	    {
	        if (Input.touchCount > 0)
	        {
	            if (Input.touchCount == 2)
	            {
	                Touch touchZero = Input.GetTouch(0);
	                Touch touchOne = Input.GetTouch(1);

	                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
	                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

	                float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
	                float currentMagnitude = (touchZero.position - touchOne.position).magnitude;
	                float difference = prevMagnitude - currentMagnitude;

	                distance = Mathf.Clamp(distance - difference * 0.2f, distanceMin, distanceMax);
	            }
	            else
	            {
	                x += Input.GetTouch(0).deltaPosition.x;
	                y -= Input.GetTouch(0).deltaPosition.y;
	            }
	        }
	    }
	    else
	    {
	        // One unit of Mouse X turns 150 × 0.02 = 3 degrees. Scroll input is scaled by 5 before
	        // the clamp.
	        x += Input.GetAxis("Mouse X")*xSpeed*0.02f;
	        y -= Input.GetAxis("Mouse Y")*ySpeed*0.02f;
	        distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*5, distanceMin, distanceMax);
	    }

        y = ClampAngle(y, yMinLimit, yMaxLimit);
        x = ClampAngle(x, xMinLimit, xMaxLimit);
        Quaternion rotation = Quaternion.Euler(y, x, 0);

        // localPosition is relative to the target's parent transform.
        targetpos = target.localPosition + offset;

        // The camera sits distance units behind targetpos along the view direction. With no
        // rotation, distance 10 and the target at the origin, the camera is at (0, 1.5, -10).
        Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
        Vector3 position = rotation * negDistance + targetpos;

        transform.rotation = rotation;
        transform.position = position;

        RaycastHit hit;
        // Only colliders on layers set in IgnoreLayers are tested, along a line ending 0.9 below
        // the camera. On a hit 4 units away, the camera moves to 4 units behind targetpos along
        // the view axis.
        if (Physics.Linecast(targetpos, transform.position + new Vector3(0f, -0.9f, 0f), out hit, IgnoreLayers.value))
        {
            position = targetpos - rotation * Vector3.forward * (hit.distance);
            transform.position = position;
        }
    }

    private float sqr(float n)
    {
        return n * n;
    }

    /// <summary>
    /// Wraps at most once by 360 before clamping. For example, -380 becomes -20, and 800 becomes
    /// 440, which clamps to 360.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
