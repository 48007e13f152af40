/*
 * Turns a trigger entry on this collider into a crash for the linked VehShip. The entry counts
 * only when _isGlobalPlayer is set, GetLanding is false and _vehicleSearchCollider is set. A
 * forward ray then finds the surface and its normal sets the ship's _orient. NetworkDamageHim
 * applies the damage, and an impact effect is spawned under the ship.
 */
using UnityEngine;

public class VehShipCollision : MonoBehaviour {
	public VehShip VehShip;

	void Start ()
	{
		// Stops this collider from colliding with the ship's own collider.
		if (this.VehShip != null)
			Physics.IgnoreCollision(GetComponent<Collider>(), VehShip.GetComponent<Collider>(), true);
	}
	
	void OnTriggerEnter (Collider me)
	{
		if(!VehShip._isGlobalPlayer)
			return;
		
		if (VehShip.GetLanding())
			return;
		if (!VehShip._vehicleSearchCollider)
			return;
		
		ShipCollide();
	}

	void ShipCollide()
	{
		Ray ray = new Ray(transform.position, transform.forward);
		RaycastHit hit;
		hit = new RaycastHit();
		// If the forward ray hits nothing, no orientation, damage or effect is applied.
		if (!Physics.Raycast(ray, out hit)) return;
		
		VehShip._orient.x = Quaternion.FromToRotation(Vector3.up, hit.normal).eulerAngles.x-90;
		VehShip._orient.y = Quaternion.FromToRotation(Vector3.up, hit.normal).eulerAngles.y;
		VehShip._orient.z = Quaternion.FromToRotation(Vector3.up, hit.normal).eulerAngles.z;
		
		float multiplier = 1.0f;

		if (multiplier > 0f)
			VehShip.NetworkDamageHim(VehShip.gameObject, VehShip._fireable.GetHealthMax() * (VehShip._forwardSpeed / 2f + VehShip._forsageSpeed / 2f) / 2f * multiplier, "KAMIKADZE STRIKE");

		if(VehShip.EffectImpact != null)
		{
			GameObject temp = Instantiate(VehShip.EffectImpact, transform.position, transform.rotation);
			// Parenting makes the effect follow the ship.
			if(temp != null) temp.transform.parent = VehShip.gameObject.transform;
		}
	}
	
	void OnTriggerExit (Collider me)
	{
		if (VehShip.GetLanding())
			return;
	}
	
}
