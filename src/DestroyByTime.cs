using UnityEngine;

public class DestroyByTime : MonoBehaviour {

	public float time = 1;

	// Use this for initialization
	void Start () {
        // Schedules destruction time seconds after Start; changing time later has no effect.
        Destroy (gameObject, time);
	
	}

}
