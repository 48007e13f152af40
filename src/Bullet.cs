using UnityEngine;
using System.Collections;

/// <summary>
/// Single bullet.
/// </summary>
[AddComponentMenu("Black Bird/Game/Bullet")]
public class WeapBullet : MonoBehaviour
{
	public ProjectileFlyBehaviour FlyBehaviour;

	/// <summary>
	/// Setup launch type.
	/// </summary>
	[Header("Launch type: forward - launch forward, drop down - missile stealth")]
	public ProjectilLaunchType LaunchType;
	/// <summary>
	/// Projectile spewer(cluster bullet).
	/// </summary>
	[Header("Spewer effect")]
	public GameObject SpewerBullet;
	/// <summary>
	/// Spewer bullet count.
	/// </summary>
	[Range(0, 20)]
	public int SpewerCount;
	public bool AutoCalculateSpewerDamage = true;

	/// <summary>
	/// Damage this instance.
	/// </summary>
	public float[] _bulletDamage = new float[] { 20f, 20f };
	/// <summary>
	/// Delayed bullet activation time(while the missile runs by inertia and has not yet turned on the engine).
	/// </summary>
	public float _activateTime = 1.2f;
	/// <summary>
	/// Speed of the bullet.
	/// </summary>
	public float _bulletSpeed = 40f;
	/// <summary>
	/// Bullet life time.
	/// </summary>
	public float _timeToLive = 30f;
	/// <summary>
	/// TV Camera for TV missiles "Blinder" targeting system.
	/// </summary>
	[Header("TV Camera (Need link it)")]
	public WeapBulletTVCamera _tvCamera;
	/// <summary>
	/// Destroy missle engine Trail suction after bang(for little group destroing).
	/// </summary>
	public float _trailDestroyDelay = 3f;
	/// <summary>
	/// Destroy missle engine Scorch suction after bang(for little group destroing).
	/// </summary>
	public float _scorchDestroyDelay = 10f;
	/// <summary>
	/// Put here link from Scene to Weapon gameObject(not mesh!)
	/// </summary>
	public VehWeapon Weapon;
	/// <summary>
	/// Put here link from Scene to VehicleContainer prefab
	/// </summary>
	public VehShip Vehicle;
	public Transform VehicleTransform;
	/// <summary>
	/// The engine led effect.
	/// </summary>
	public GameObject EngineFlare;
	/// <summary>
	/// The missle trail.
	/// </summary>
	public GameObject Trail;
	/// <summary>
	/// Setup bullet collision hit effect.
	/// </summary>
	public GameObject _BulletEndEffect;
	/// <summary>
	/// Setup bullet collision in water hit effect.
	/// </summary>
	public GameObject _BulletWaterEndEffect;
	/// <summary>
	/// Setup scorch(smoking hole) effect.
	/// </summary>
	public GameObject _BulletScorch;
	/// <summary>
	/// Use with Forward shoot - 1 = 100%, 0 - 0% accuracy
	/// </summary>
	[Header("Use with Forward shoot - 1 = 100%, 0 - 0% accuracy")]
	public float _interceptPointFactor = 1f;
	/// <summary>
	/// Bullet guidance is instore to guide to target all times, or do not use this feature.
	/// </summary>
	public bool _bulletGuidance;
	/// <summary>
	/// The guidance mlt.
	/// </summary>
	float _bulletGuidanceMlt;
	/// <summary>
	/// Calculate intercept past when lock on target - only in spawner(vehicle with Player enable like IL2, but in now it is not working like the should).
	/// </summary>
	public bool _forvardShoot;
	/// <summary>
	/// Allow bullets without vehicle parent skip from the Aerodynamic Stabilizer component before detonate - for trees fall.
	/// </summary>
	public bool BulletSkipAero;
	/// <summary>
	/// Calculate intercept past when lock to target - every time.
	/// </summary>
	public bool _bulletGuidanceOnInit;
	/// <summary>
	/// Bullet in spiral move way.
	/// </summary>
	public bool _bulletSpiral;
	/// <summary>
	/// The spiral ramp.
	/// </summary>
	public float _bulletSpiralRamp = 8f;
	/// <summary>
	/// Randomize Launch trajectory.
	/// </summary>
	public float _lauchSpear;
	/// <summary>
	/// Rotate randomly after the spawn.
	/// </summary>
	public bool RandomRotateOnStart = true;
	/// <summary>
	/// Detonate the bullet whenever there is a lack of target.
	/// </summary>
	public bool _bulletAutodetonate;
	/// <summary>
	/// Detonate the bullet when the distance between it and target is less than "detonate radius" value.
	/// </summary>
	public bool _bulletDistanceDetonate;
	public float _bulletDistanceDetonateRadius = 10f;
	/// <summary>
	/// Detonate the bullet when it ran out of life time, but has not yet reached its target.
	/// </summary>
	public bool _bulletDetonateOnExpired;
	/// <summary>
	/// The last missle position.
	/// </summary>
	private Vector3 _lastPosition;
	/// <summary>
	/// Speherical radius damage happend on missle detonacion.
	/// </summary>
	[Range(0f, 1000f)]
	public float RadiusDamageDistance;
	/// <summary>
	/// if any then TRUE
	/// </summary>
	private bool _Hit;
	/// <summary>
	/// Launch parameters
	/// </summary>
	Vector3 _verticallyGuidancePoint = Vector3.zero;
	float _verticallyDelay = 1f;
	bool _bulletGuidanceActivated = true;
	public float _bulletGuidanceSpeed = 0.1f;
	bool _isActivated = true;
	private bool IsActivated
	{
		get
		{
			return _isActivated;
		}
		set
		{
			_isActivated = value;
			OnActivateUpdated(_isActivated);
		}
	}
	/// <summary>
	/// Interseptions array.
	/// </summary>
	Collider[] _intersections = new Collider[10];
	/// <summary>
	/// Projectile hit object FireableObjects parent
	/// </summary>
	FireableObjects _hitedObject;
	/// <summary>
	/// Hit object name of GameObject on hit.
	/// </summary>
	GameObject _hitedGameObject;

	public VehicelTargetibles Targetibles;
	VehShip _targetingVehicle;
	float _fireRange;
	PhotonPlayer playerHited;
	string weaponName;

	public bool _optimized = true;
	static LayerMask? _allLayersExceptPlayerCollision = null;

	private void Awake()
	{
		SetupLayerMask();
		Projectile_CalculateFireRange();
	}
	/// <summary>
	/// Setups the layer mask of all layers except player collision.
	/// </summary>
	void SetupLayerMask()
	{
		// The mask is static and built once for all bullets. It excludes only the
		// "PlayerCollision" layer.
		if (_allLayersExceptPlayerCollision == null)
		{
			int all = ~0;
			int skipping = 1 << LayerMask.NameToLayer("PlayerCollision");
			_allLayersExceptPlayerCollision = all & ~skipping;
		}
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		_playerLayerMask = LayerMask.GetMask(new string[]
		{
			"Player",
			"Default"
		});

		//Find missle engine led and trail managers.
		if (Trail != null)
		{
			bool showTrail = false;
			if (Vehicle != null)
			{
				if (!Vehicle._Optimize)
				{
					showTrail = true;
				}
			}
			if (!_optimized)
			{
				showTrail = true;
			}
			if (showTrail || _bulletGuidance)
			{
				// The trail is only instantiated for guided bullets or for unoptimized shooters.
				// Otherwise it is dropped to save cost.
				Trail = Instantiate(Trail, transform.position, transform.rotation);
				Trail.transform.parent = transform;
			}
			else
			{
				Trail = null;
			}
		}

		//Launch type setup.
		switch (LaunchType)
		{
			//launch gravity down.
			case ProjectilLaunchType.DROPDOWN:
				PrepareActivated();
				break;
		}

		//Load vehicle transform.
		if (Vehicle != null)
		{
			TryPredict(Vehicle.transform, Vehicle.GetRealSpeed());
		}
		else if (VehicleTransform != null)
		{
			TryPredict(VehicleTransform, 0f);
		}

		//Rotate randomly on init if bullet guidance provide coerrect old rotatation.
		if(RandomRotateOnStart)
			transform.Rotate(
				Random.Range(-_lauchSpear, _lauchSpear),
				Random.Range(-_lauchSpear, _lauchSpear),
				Random.Range(-180f, 180f)
			);
		//Calculate vertical guidance in cases.
		CalculateDistanceForVerticallyWeapon();

		//Reset last missle position.
		_lastPosition = transform.position;
	}
	/// <summary>
	/// Tries the predict.
	/// </summary>
	void TryPredict(Transform shooter, float shooterSpeed)
	{
		if (Targetibles != null)
		{
			if (Targetibles.Target != null)
			{
				if (_bulletGuidanceOnInit)
				{
					Vector3 interceptPoint = Targetibles.Target.transform.position;
					if (_forvardShoot)
					{
						interceptPoint = Targetibles.Target.transform.position;
						VehShip tar = Targetibles.Target.GetComponent<VehShip>();
						if (tar != null)
						{
							//https://stackoverflow.com/a/19775586
							//predict interseption part.
							float distance = Vector3.Distance(transform.position, tar.transform.position);
							//time to target
							float time = distance / _bulletSpeed;
							// Leads the target by its velocity times the straight-line flight
							// time. The target's motion during that time is not iterated on.
							Vector3 position = tar.transform.position + tar.GetRealVelocity() * time;
							//position = interseption point
							interceptPoint = position;
						}
					}
					transform.LookAt(interceptPoint);
				}
			}
		}
	}
	/// <summary>
	/// Prepares the activated state.
	/// </summary>
	void PrepareActivated()
	{
		IsActivated = false;
		StartCoroutine(Activate());
	}
	/// <summary>
	/// Raises the activate updated event.
	/// </summary>
	/// <param name="activated">If set to <c>true</c> activated.</param>
	void OnActivateUpdated(bool activated)
	{
		if (Trail != null)
		{
			Trail.gameObject.SetActive(activated);
		}
		if (EngineFlare != null)
		{
			EngineFlare.gameObject.SetActive(activated);
		}
		if (Vehicle != null)
		{
			// While inactive the projectile rides along as a child of the launching vehicle. On
			// activation it is unparented so it flies freely.
			transform.SetParent(activated ? null : Vehicle.transform);
		}
	}
	/// <summary>
	/// Activate engine after delay.
	/// </summary>
	IEnumerator Activate()
	{
		yield return new WaitForSeconds(_activateTime);
		IsActivated = true;
	}
	/// <summary>
	/// Projectile_s the verticaly increase height.
	/// </summary>
	void CalculateDistanceForVerticallyWeapon()
	{
		switch(FlyBehaviour)
		{
			case ProjectileFlyBehaviour.VERTICALLY:
				Vector3 p = Vector3.zero;
				if (Targetibles != null && Targetibles.Target != null)
				{
					p = Targetibles.Target.transform.position;
				}
				else
				{
					RaycastHit hitInfo;
					Vector3 fwd = transform.TransformDirection(Vector3.forward);
					if(Physics.Raycast(transform.position, fwd, out hitInfo, int.MaxValue, _allLayersExceptPlayerCollision.Value))
					{
						if(hitInfo.collider != null)
						{
							_verticallyGuidancePoint = hitInfo.point;
							p = _verticallyGuidancePoint;
						}
					}
				}
				// A zero point means nothing was found, and the default delay of 1 s is kept.
				if (p != Vector3.zero)
				{
					float distance = Vector3.Distance(p, transform.position);
					//time to target
					if(_bulletSpeed > 0)
						_verticallyDelay = (distance / _bulletSpeed / 3f);
				}
				break;
		}
	}

	float _gravityVelocity;
	void UpdateNotActivated()
	{
		// While inactive, the bullet falls under a fixed acceleration of 2.4 units/s² in local
		// space. It is still parented to the vehicle here, so it falls relative to the aircraft.
		_gravityVelocity += 2.4f * Time.deltaTime;
		transform.localPosition += new Vector3(0f, -_gravityVelocity, 0f) * Time.deltaTime;
	}
	private void Update()
	{
		if(!IsActivated)
		{
			UpdateNotActivated();
			return;
		}
		//cascade using guidance system.
		if (_bulletGuidance && _bulletGuidanceActivated)
		{
			float timeDelta = Time.deltaTime * _bulletGuidanceSpeed * _bulletGuidanceMlt;
			bool allowGuidance = true;
			switch (FlyBehaviour)
			{
				case ProjectileFlyBehaviour.VERTICALLY:
					// During the delay the missile pitches up at 25°/s and ignores its target.
					if (_verticallyDelay > 0f)
					{
						allowGuidance = false;
						_verticallyDelay -= Time.deltaTime;
						transform.Rotate(-Vector3.right * Time.deltaTime * 25);
					}
					break;
			}
			if(allowGuidance)
			{
				//Setup end point.
				Vector3 guidancePoint = _verticallyGuidancePoint;
				//Link to target.
				if (Targetibles != null)
				{
					if (Targetibles.Target != null)
					{
						guidancePoint = Targetibles.Target.transform.position;
					}
				}
				//If point is zero
				if(guidancePoint == Vector3.zero)
				{
					if (_bulletAutodetonate)
					{
						Detonate(true);
					}
				}
				//else Check for activation guidance then move projectile.
				else
				{
					//bullet speed mlt
					if(_bulletGuidanceMlt < 3f)
						_bulletGuidanceMlt += Time.deltaTime * 3f;
					transform.rotation = Quaternion.Slerp(transform.rotation,
						Quaternion.LookRotation(guidancePoint - transform.position), timeDelta);
				}
			}
		}
		if(_bulletSpiral)
		{
			// Sine and cosine of global time give a circular drift. A larger ramp makes a smaller
			// circle.
			transform.position += (transform.up * ((Mathf.Sin(Time.time) / _bulletSpiralRamp) * 60f * Time.deltaTime));
			transform.position += (transform.right * ((Mathf.Cos(Time.time) / _bulletSpiralRamp) * 60f * Time.deltaTime));
		}
		transform.position += transform.forward * _bulletSpeed * Time.deltaTime;
	}

	private void FixedUpdate()
	{
		_timeToLive -= Time.deltaTime;
		// Every end of life passes through here: timeout, contact or proximity. _Hit tells a real
		// impact apart from plain expiry.
		if (_timeToLive < 0)
		{
			//detonate bullet.
			if (_Hit)
			{
				bool hitPlayer = false;
				if (_hitedObject != null)
				{
					//Check for vehicle owner by hit result.
					if (_hitedGameObject != null && GameMode.instance != null
						&& GameMode.instance.GlobalPlayer != null)
						hitPlayer = _hitedGameObject == GameMode.instance.GlobalPlayer.gameObject;
					//If not homepage bullet
					if(Vehicle == null || 
						(Vehicle != null 
					    && Vehicle._isGlobalPlayer)
						|| (Vehicle != null 
						 && !Vehicle._isNetPlayer))
					{
						float fdmg = UnityEngine.Random.Range(_bulletDamage[0], _bulletDamage[1]);

						// Objects with a PhotonView take damage through the network path. Anything
						// else receives an "AddDamage" message carrying a DamageOptions value.
						if (_hitedGameObject.GetComponent<PhotonView>() != null)
						{
							if (Vehicle == null)
							{
								VehShip attackedVehicle = _hitedGameObject.GetComponent<VehShip>();
								if (attackedVehicle != null 
								    && (attackedVehicle._isGlobalPlayer
									|| !attackedVehicle._isNetPlayer))
								{
									attackedVehicle.NetworkDamageHim(_hitedGameObject, fdmg, this.weaponName);
								}
							}
							else
							{
								// AI shooters apply damage directly to the target. Player shooters
								// send it over the network and also trigger the hit highlight.
								if(Vehicle.IsAIPlayer())
								{
									object[] data = new object[] { fdmg, 0, 0, this.weaponName };
									VehShip attackedVehicle = _hitedGameObject.GetComponent<VehShip>();
									if(attackedVehicle != null)
									attackedVehicle.DamageMe(data, string.Empty, null);
								}
								else
								{
									Vehicle.NetworkDamageHim(_hitedGameObject, fdmg, this.weaponName);
									Vehicle.HitHighlight(_hitedGameObject, fdmg);
								}
							}
						}
						else
						{
							FireableObjects.DamageOptions dm = new FireableObjects.DamageOptions()
							{
								dmg = fdmg,
								weaponName = weaponName
							};
							_hitedObject.SendMessage("AddDamage", dm);
						}
					}
				}
				//Before erase FireableObjects from scene
				//cascade instantiate Hit effect
				if (_hitedGameObject != null)
				{
					switch (_hitedGameObject.tag)
					{
						case "Water":
							if (_BulletWaterEndEffect != null)
							{
								Instantiate(_BulletWaterEndEffect, transform.position, Quaternion.Euler(new Vector3(-90f, 0f, 0f)));
							}
							break;
						//not in water
						default:
							if (_BulletEndEffect != null)
							{
								// No impact effect is spawned when the local player's own object
								// is hit.
								if (!hitPlayer)
								{
									Instantiate(_BulletEndEffect, transform.position, transform.rotation);
								}
							}
							break;
					}
				}
				DestroyTrail();
			}
			else
			{
				//cascade bug effect
				if(_bulletDetonateOnExpired)
				{
					if (_BulletEndEffect != null)
					{
						Instantiate(_BulletEndEffect, transform.position, transform.rotation);
					}
					DestroyTrail();
				}
			}
			//Find global radius damage distance planes.
			CheckRadiusDamage();
			//Spowner bullet cascade spawn.
			if (SpewerBullet != null)
			{
				if (SpewerCount > 0)
				{
					for (int i = 0; i < SpewerCount; i++)
					{
						//Take new cascades then make a copy of weapon under WEAPON OWNER of parent weapon.
						//Take spawner position and spawn micro weapons on same vector from them.
						GameObject spewer = Instantiate(SpewerBullet, transform.position, transform.rotation);
						WeapBullet spewerBullet = spewer.GetComponent<WeapBullet>();
						if (spewerBullet != null)
						{
							if (Weapon != null)
							{
								BB_Item item = Weapon.GetComponent<BB_Item>();
								// With auto damage on, the parent's damage bounds are split evenly
								// among the sub-munitions. Example: bounds 20 and 20 with 4
								// spewers give 5 and 5 each.
								float dmg1 = AutoCalculateSpewerDamage ? (_bulletDamage[0] / SpewerCount) : spewerBullet._bulletDamage[0];
								float dmg2 = AutoCalculateSpewerDamage ? (_bulletDamage[1] / SpewerCount) : spewerBullet._bulletDamage[1];
								if (Vehicle != null)
								{
									// Sub-munitions pass guidanceOnInit as false, so they do not
									// re-aim at launch.
									spewerBullet.SetProjectileInfo(Vehicle, Weapon, Targetibles, dmg1, dmg2, item.GetItemName(), false);
								}
								else
								{
									spewerBullet.SetProjectileInfo(VehicleTransform, Weapon, Targetibles, dmg1, dmg2, item.GetItemName(), false);
								}
							}
						}
					}
				}
			}
			//engines destroy.
			DestroyTrail();
			Destroy(gameObject);
		}
		else
		{
			//Only for spawner.
			//Player` using only to missile distance detonate + Guidance
			//For AI all missle using only SPAWNER to missile detonacion.
			if (Vehicle != null)
			{
				if (_bulletDistanceDetonate)
				{
					// Proximity detonation runs only for the global player's missiles or for
					// guided ones. Other missiles go off only by linecast contact or timeout.
					if (Vehicle._isGlobalPlayer || _bulletGuidance)
					{
						if (Targetibles != null)
						{
							if (Targetibles.Target != null)
							{
								// Checks the segment travelled in this step, not just the current
								// point, so a fast missile cannot pass through the detonation
								// radius between two fixed steps.
								if (LineToPointDistance(_lastPosition, transform.position, Targetibles.Target.transform.position) < _bulletDistanceDetonateRadius)
								{
									FireableObjects fireable = Targetibles.Target.GetComponent<FireableObjects>();
									Hit(fireable, Targetibles.Target.gameObject, default(RaycastHit));
								}
							}
						}
					}
				}
			}
			//Detect hit
			RaycastHit hit;
			hit = new RaycastHit();
			// Linecasting from the previous to the current position catches thin colliders that
			// one step of fast movement would otherwise skip over.
			if (Physics.Linecast(_lastPosition, transform.position, out hit, _allLayersExceptPlayerCollision.Value))
			{
				//bullet life > 0
				//Vehicle != null
				//Transform CURRENT Spawner vehicle ROOT not Equal to HIT vehicle ROOT
				Transform spawner = null;
				if(Vehicle != null)
				{
					spawner = Vehicle.transform.root;
				}
				else if(VehicleTransform != null)
				{
					spawner = VehicleTransform.transform.root;
				}
				// Hits on any collider under the shooter's own root transform are ignored, so a
				// projectile cannot detonate on the vehicle that launched it.
				if (spawner == null
					|| (spawner != null
					    && hit.collider.transform.root != spawner))
				{
					Hit(hit.collider.gameObject.GetComponent<FireableObjects>(), hit.collider.gameObject, hit);
				}
			}
		}
		_lastPosition = transform.position;
	}
	/// <summary>
	/// Destroies the engine Trail.
	/// </summary>
	void DestroyTrail()
	{
		if (Trail != null)
			Destroy(Trail, _trailDestroyDelay);
	}

	/// <summary>
	/// From this site - "Find the closest point in one line to a point in another line"
	/// </summary>
	/// <returns>The finite line.</returns>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	/// <param name="pnt">PNT.</param>
	public static Vector3 NearestPointOnFiniteLine(Vector3 start, Vector3 end, Vector3 pnt)
	{
		var line = (end - start);
		var len = line.magnitude;
		line.Normalize();

		var v = pnt - start;
		var d = Vector3.Dot(v, line);
		d = Mathf.Clamp(d, 0f, len);
		return start + line * d;
	}
	/// <summary>
	/// Lines to point distance.
	/// </summary>
	/// <returns>The to point distance.</returns>
	/// <param name="lineStart">Line start.</param>
	/// <param name="lineEnd">Line end.</param>
	/// <param name="point">Point.</param>
	public static float LineToPointDistance(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		var nearestPoint = NearestPointOnFiniteLine(lineStart, lineEnd, point);
		return Vector3.Distance(nearestPoint, point);
	}

	/// <summary>
	/// Radius damage apply.
	/// </summary>
	void CheckRadiusDamage()
	{
		if (RadiusDamageDistance <= 0f)
			return;

		// Area damage is applied only by the bullet of the global player's own vehicle, so each
		// blast is counted once across the network rather than once per client.
		if (Vehicle == null || !Vehicle._isGlobalPlayer)
			return;

		//Find all over AI and player vehicles.
		//player damage cost - AI and Player view for Player ~
		Player[] fds = FindObjectsOfType(typeof(Player)) as Player[];
		if (fds == null)
			return;
		foreach(Player pl in fds)
		{
			// Skips this projectile's own object in case it also carries a Player component.
			if (pl.gameObject == gameObject)
				continue;
			//Take attacked controller
			VehShip vs = pl.gameObject.GetComponent<VehShip>();
			if (vs == null)
				continue;
			if (vs.Vehicle_GetDeathStatus())
				continue;
			//Take distance.
			float radiusFactor = Vector3.Distance(transform.position, pl.transform.position);
			if (radiusFactor > RadiusDamageDistance)
				continue;
			//skip teammates
			PhotonView pv = pl.gameObject.GetPhotonView();
			if(pv != null)
			{
				PhotonPlayer pp = PhotonPlayer.Find(pv.ownerId);
				if (pp != null)
				{
					if(pp.customProperties.ContainsKey("team"))
					{
						// Players whose PhotonPlayer "team" property matches the shooter pilot's
						// team are skipped. Players without that property are still damaged.
						if( (int)pp.customProperties["team"] == Vehicle.Pilot.Plyer_GetTeam())
						{
							continue;
						}
					}
				}
			}
			//Find damage collider.
			RaycastHit hit;
			// Line-of-sight check: when the first collider on the ray from the blast to the player
			// is something else, that player is shielded and takes no area damage.
			if (Physics.Raycast(new Ray(transform.position, pl.transform.position - transform.position),
				out hit, int.MaxValue, _allLayersExceptPlayerCollision.Value))
			{
				if (hit.collider.gameObject != pl.gameObject)
				{
					//skip damage;
					continue;
				}
			}

			//Calculate damage mlt.
			float fdmg = Mathf.Abs(1f - ((1f / RadiusDamageDistance) * radiusFactor))
				* UnityEngine.Random.Range(_bulletDamage[0], _bulletDamage[1]);

			// Targets whose fireable reports GetCanHit get half the area damage.
			if (vs._fireable != null && vs._fireable.GetCanHit())
				fdmg *= 0.5f;

			//Apply damage over current vehicle.
			Vehicle.NetworkDamageHim(pl.gameObject, fdmg, weaponName);
			Vehicle.HitHighlight(pl.gameObject, fdmg);
		}
	}
	/// <summary>
	/// Draw vertical guidance ray.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward * 500f);
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(_lastPosition, _bulletDistanceDetonateRadius);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, _bulletDistanceDetonateRadius);
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(_lastPosition, transform.position);
	}
	LayerMask _playerLayerMask;
	/// <summary>
	/// On hit detected - explode bullet.
	/// </summary>
	/// <param name="c">C.</param>
	/// <param name="g">Hit game object.</param>
	void Hit(FireableObjects c, GameObject g, RaycastHit hit)
	{
		if (c != null)
		{
			//Skip bullet guidance activation(or hit on it feature) to aero objects exept them - LaunchType
			//Air to Air missles can detect End Detonate - and give you Flying Bill in GTA V
			if (!c.GetCanHit()
				 || BulletSkipAero)
			{
				//Dicriminate collision with planes;
				if(Vehicle == null || 
				   (Vehicle != null && g != Vehicle.gameObject))
				{
					_hitedObject = c;
					_hitedGameObject = g;
					Detonate(true);
				}
			}
			else
			{
				//detect aero planes
				ActivateGuidance(false);
			}
		}
		else if (g != null)
		{
			
			Detonate(true);
            bool gState = true;
            if (BB_Settings.instance != null)
            {
                gState = BB_Settings.instance.GetFxState();
            }
            //if facility is not water
            bool inWater = true;
			switch(g.tag)
			{
				case "Water":
					// The flag is false for water, so no scorch mark is placed on water surfaces.
					inWater = false;
					break;
			}
			//cascade ground Scorch hole creation.
			if (_BulletScorch != null && Vehicle != null && !Vehicle._Optimize && gState && inWater == true)
			{
				var tempScorch = Instantiate(_BulletScorch,
					hit.point + (hit.normal * 0.001f),
					Quaternion.FromToRotation(Vector3.up, hit.normal));
				// Destruction is scheduled before parenting. Reparenting afterwards does not
				// cancel the timer.
				Destroy(tempScorch, _scorchDestroyDelay);

				if (tempScorch != null)
				tempScorch.transform.parent = g.transform;
			}
			_hitedGameObject = g;
		}
	}

	/// <summary>
	/// Sets the projectile info.
	/// Acquire bullet settings by vehicle(weapon <vehicle player> - projectile)
	/// For spawner part.
	/// </summary>
	/// <param name="_Vehicle">Vehicle.</param>
	/// <param name="_Weapon">Weapon.</param>
	/// <param name="targ">Targ.</param>
	/// <param name="dmg1">Dmg1.</param>
	/// <param name="dmg2">Dmg2.</param>
	/// <param name="weaponN">Weapon name.</param>
	/// <param name="guidanceOnInit">If set to <c>true</c> guidance on init.</param>
	public void SetProjectileInfo(VehShip _Vehicle, VehWeapon _Weapon = null, VehicelTargetibles targ = null, float dmg1 = 0f, float dmg2 = 0f, string weaponN = "", bool guidanceOnInit = true)
	{
		Vehicle = _Vehicle;
		SetProjectileInfo(_Weapon, targ, dmg1, dmg2, weaponN, guidanceOnInit);
		if (_tvCamera != null && _Vehicle != null)
		{
			if(_Vehicle._isGlobalPlayer) 
			{
				_tvCamera.Initialize();
			}
		}
	}
	/// <summary>
	/// Sets the projectile info.
	/// Acquire bullet settings by vehicle(weapon <ai vehicle> - projectile),
	/// For AI part.
	/// </summary>
	/// <param name="_VehicleTransform">Vehicle transform.</param>
	/// <param name="_Weapon">Weapon.</param>
	/// <param name="targ">Targ.</param>
	/// <param name="dmg1">Dmg1.</param>
	/// <param name="dmg2">Dmg2.</param>
	/// <param name="weaponN">Weapon name.</param>
	/// <param name="guidanceOnInit">If set to <c>true</c> guidance on init.</param>
	public void SetProjectileInfo(Transform _VehicleTransform, VehWeapon _Weapon = null, VehicelTargetibles targ = null, float dmg1 = 0f, float dmg2 = 0f, string weaponN = "", bool guidanceOnInit = true)
	{
		VehicleTransform = _VehicleTransform;
		SetProjectileInfo(_Weapon, targ, dmg1, dmg2, weaponN, guidanceOnInit);
	}
	/// <summary>
	/// Sets the projectile info.
	/// </summary>
	/// <param name="_Weapon">Weapon.</param>
	/// <param name="targ">Targ.</param>
	/// <param name="dmg1">Dmg1.</param>
	/// <param name="dmg2">Dmg2.</param>
	/// <param name="weaponN">Weapon name.</param>
	/// <param name="guidanceOnInit">If set to <c>true</c> guidance on init.</param>
	void SetProjectileInfo(VehWeapon _Weapon = null, VehicelTargetibles targ = null, float dmg1 = 0f, float dmg2 = 0f, string weaponN = "", bool guidanceOnInit = true)
	{
		Weapon = _Weapon;
		Targetibles = targ;
		if (Targetibles != null)
		{
			if (Targetibles.Target != null)
				_targetingVehicle = Targetibles.Target.GetComponent<VehShip>();
		}
		// Guided projectiles register with the target's alert detector, so the target can be
		// warned.
		if(_bulletGuidance)
		if(_targetingVehicle != null)
		{
			AircraftAlertDetector ad = _targetingVehicle._alertDetector;
			if(ad != null)
				ad.AddAlert(this);
		}
		// These values overwrite the damage set in the inspector, including with the default 0
		// when no damage is passed.
		_bulletDamage[0] = dmg1;
		_bulletDamage[1] = dmg2;
		weaponName = weaponN;

		if (Vehicle != null)
		{
			if(Vehicle._isGlobalPlayer)
			{
				// The caller's guidanceOnInit is applied only for the global player's vehicle.
				// Other shooters keep the inspector value.
				_bulletGuidanceOnInit = guidanceOnInit;
			}
		}
	}
	/// <summary>
	/// Setups the projectile fire range.
	/// </summary>
	void Projectile_CalculateFireRange()
	{
	}
	/// <summary>
	/// Distance of fire/damage mlt.
	/// </summary>
	/// <returns>The projectile fire power.</returns>
	public float Projectile_GetFirePower()
	{
	    // Average of the two damage bounds. Example: bounds 20 and 30 give a fire power of 25.
	    return ((_bulletDamage[0] + _bulletDamage[1]) / 2f);
	}
	/// <summary>
	/// Missle system can get fire range of projectile.
	/// </summary>
	/// <returns>The projectile fire range.</returns>
	public float Projectile_GetFireRange()
	{
		// Remaining life times speed, so the value shrinks as the projectile ages. Example: 30 s
		// at 40 units/s gives 1200.
		return _timeToLive * _bulletSpeed;
	}
	/// <summary>
	/// Activates the guidance.
	/// </summary>
	/// <param name="state">If set to <c>true</c> state.</param>
	void ActivateGuidance(bool state = true)
	{
        //Use guidance in some cases.
		_bulletGuidanceActivated = state;
	}
	/// <summary>
	/// Detonate the bullet.
	/// </summary>
	/// <param name="hit">If set to <c>true</c> hit.</param>
	void Detonate(bool hit = true)
	{
		// Detonation is deferred by forcing the life time below zero. The next FixedUpdate then
		// runs the single explode, damage, spewer and destroy path.
		_timeToLive = -1f;
		_Hit = hit;
	}
}
/// <summary>
/// Weapon bullet TV camera.
/// </summary>
public class WeapBulletTVCamera : MonoBehaviour
{
	/// <summary>
	/// Put here TV camera from Prefab Container -> Camera.
	/// </summary>
	[Header("Setup TV camera")]
	public Camera _tvCamera;

	/// <summary>
	/// Missle tied in for.
	/// </summary>
	private WeapBullet _currentBullet;
	UiPlayerTVMissileController uiPlayerTvMissileController;

	public void Initialize()
	{
		uiPlayerTvMissileController = (UiPlayerTVMissileController)GameObject.FindObjectOfType(typeof(UiPlayerTVMissileController));
		if(uiPlayerTvMissileController != null)
		{
			// The TV camera is enabled only when a TV-missile UI controller exists in the scene.
			_tvCamera.gameObject.SetActive(true);
			uiPlayerTvMissileController.SetCurrentCamera(this);
		}
		GameObject[] listGameObjectsWithTag = GameObject.FindGameObjectsWithTag("MainCamera");
		foreach(GameObject g in listGameObjectsWithTag)
		{
			//skip editor cameras.
			if(g.name == "Main Camera")
			{
				//if camera have SkyRender component - then copy its setting.
				SkyRenderer sr = (SkyRenderer)g.GetComponent<SkyRenderer>();
				if(sr != null)
				{
					//If Current Camera have no Skybox - the use it;
					SkyRenderer currentSr = _tvCamera.gameObject.GetComponent<SkyRenderer>();
					if(currentSr == null)
						currentSr = _tvCamera.gameObject.AddComponent<SkyRenderer>();
					currentSr.SkyboxMaterial = sr.SkyboxMaterial;
					currentSr.SkyboxMesh = sr.SkyboxMesh;
				}
			}
		}
	}
}
[System.Serializable]
public class WeapoonPilonProjectile
{
	/// <summary>
	/// Pilon for recharge option on this projectile.
	/// </summary>
	[System.NonSerialized]
	public WeaponPilon PilonController;
	/// <summary>
	/// Assign transform to shot
	/// </summary>
	public Transform Mesh;

	/// <summary>
	/// The projectile reload time max.
	/// </summary>
	private float reloadTimeMax;

	/// <summary>
	/// The projectile reload time.
	/// </summary>
	float reloadTime;

	/// <summary>
	/// The launched.
	/// </summary>
	private bool isLaunched;

	/// <summary>
	/// Gets or sets the reload time max.
	/// </summary>
	/// <value>The reload time max.</value>
	protected float ReloadTimeMax
	{
		get
		{
			return reloadTimeMax;
		}
		set
		{
			this.reloadTimeMax = value;
			// Setting the maximum also resets the current reload timestamp to that value.
			reloadTime = reloadTimeMax;
		}
	}

	public bool IsLaunched
	{
		get
		{
			return isLaunched;
		}
		set
		{
			isLaunched = value;
			if (isLaunched)
			{
				reloadTime = Time.time;
			}
			if (PilonController != null)
			{
				if (PilonController.Weapon != null)
				{
					// A launch takes one projectile off the pilon; a reload puts one back.
					PilonController.Weapon.ProjectilesOnPilons += isLaunched ? -1 : 1;
				}
			}
			if (Mesh != null)
			{
				Mesh.gameObject.SetActive(!isLaunched);
			}
			else
			{
				Debug.LogError("No pilon mesh!");
			}
		}
	}

	/// <summary>
	/// Initializes this instance of the <see cref="WeapoonPilonProjectile"/> class.
	/// </summary>
	/// <param name="controller">Controller.</param>
	/// <param name="reloadTime">Reload time.</param>
	public void Start(WeaponPilon controller, float reloadTime)
	{
		PilonController = controller;
		this.ReloadTimeMax = reloadTime;
	}
	/// <summary>
	/// Update missle status.
	/// </summary>
	/// <param name="cantReload">If set to <c>true</c> cant reload.</param>
	public void Update(bool cantReload = false)
	{
		if (cantReload)
		{
			return;
		}
		if(IsLaunched)
		{
			// A projectile reloads once ReloadTimeMax seconds have passed since launch, and only
			// while the pilon count is below the weapon's ammo.
			if (Time.time - reloadTime > ReloadTimeMax
				&& PilonController.Weapon.ProjectilesOnPilons < PilonController.Weapon._ammo)
			{
				IsLaunched = false;
			}
		}
	}
}
