/*
 * Loads the MainMenu scene on the first frame this component updates.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Systems/BB_Preloader")]
public class BB_Preloader : MonoBehaviour
{
	private void Update()
	{
		Application.LoadLevel("MainMenu");
	}
}
