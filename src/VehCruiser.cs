/*
 * Cruiser component whose Death method spawns the assigned death effect at the object's position
 * and rotation, if one is set.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Game/Cruiser")]
public class VehCruiser : MonoBehaviour
{
	public GameObject _effectDeath;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Death()
	{
		if (_effectDeath != null)
		{
			Instantiate(_effectDeath, transform.position, transform.rotation);
		}
	}
}
