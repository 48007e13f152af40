/*
 * Exposes per-scene size and height tolerance values, set in the inspector, through getters.
 */
using UnityEngine;

public class SceneBehaviour : MonoBehaviour
{
	public float SceneHeightError = 120f;

	[Header("Scene sizes")]
	public Vector3 SceneSizes = new Vector3(1000f, 200f, 1000f);

	public float GetSceneHeightError()
	{
		return SceneHeightError;
	}
	
	public Vector3 GetSceneSizes()
	{
		return SceneSizes;
	}
}
