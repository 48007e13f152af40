/*
 * A scene effect that plays one random clip at the main camera on Start and makes its Light
 * flicker every physics step. While close enough, it also pushes contrast values to CameraControl.
 * A _distance of zero or less turns the range check off.
 */
using UnityEngine;

public class SceneSfxBase : MonoBehaviour
{
	public float _distance;

	public AudioClip[] _emissionSound;

	public float _shakingForce = 3f;

	public float _constrastStr = 0.1f;

	public float _lightInertionScale = 6f;

	private Light lights;

	private TimeOutDestroy timeOutDestroy;

	private void Start()
	{
		timeOutDestroy = GetComponent<TimeOutDestroy>();
		lights = GetComponent<Light>();

		if (_distance > 0f && Camera.main != null && Vector3.Distance(transform.position, Camera.main.transform.position) > _distance)
		{
			// Beyond range, only the sound is skipped; the components are already cached, so the
			// light still flickers.
			return;
		}

		if (_emissionSound.Length > 0)
		{
			int index = Random.Range(0, _emissionSound.Length);
			if (Camera.main != null)
			{
				BB_AudioSys.instance.Play(_emissionSound[index], Camera.main.transform, 0.3f, 1f, true, false);
			}
		}
	}

	private void FixedUpdate()
	{
		if (lights != null)
		{
            if(timeOutDestroy != null)
            {
                // When TimeOutDestroy is present, its GetProcent result scales the random flicker.
                lights.intensity = Random.value * _lightInertionScale * timeOutDestroy.GetProcent();
            }
            else
            {
                lights.intensity = Random.value * _lightInertionScale;
            }
		}

		if (_distance > 0f && Camera.main != null && Vector3.Distance(transform.position, Camera.main.transform.position) > _distance)
		{
			return;
		}

		if (CameraControl.instance != null)
		{
			// Half the shaking force is sent as the first contrast value; for example, the default
			// 3 sends 1.5.
			CameraControl.instance.SetContrastStr(_shakingForce / 2f);
			CameraControl.instance.SetContrastStr2(_constrastStr);
		}
	}
}
