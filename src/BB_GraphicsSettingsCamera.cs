using UnityEngine;

public class BB_GraphicsSettingsCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Settings may not exist yet, so graphics are applied only when an instance is present.
		if (BB_Settings.instance != null)
		{
			BB_Settings.instance.UseGraphicSettings ();
		}
	}
}
