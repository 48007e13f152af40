/*
 * Checks a nickname the player types and asks the server whether it is already taken before
 * setting it. Registration validates the name locally, then calls FindPlayer and starts the
 * CheckInBase coroutine. The coroutine shows the loading window and waits one frame at a time
 * until FindResponce is non-empty. A "founded" reply returns to the form with the taken-name panel
 * shown; any other reply sets the nick. StateWindow switches the registration and loading windows
 * together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRegistration : MonoBehaviour
{
	public GameObject RegWin;

	public GameObject LoadingWin;

	public GameObject Input;

	public GameObject FailLen;

	public GameObject FailWords;

	public GameObject FailNoName;

	public GameObject FailIdenty;

	public string Name;

	private string startText = "[Your Name]";

	private string systemSymbols = "!@#$%^&*()~_+/';,[]?<>{}|~ ";

	/// <summary>
	/// Minimum accepted name length in characters.
	/// </summary>
	public int nMax = 2;

	private void Start()
	{
		StateWindow(true, false);
	}

	public void Registration()
	{
		// The nick asked for is the one typed into the Input field.
		Name = Input.GetComponentInChildren<UnityEngine.UI.InputField>().text.Trim();
		StateWindow(true, false);
		FailWords.SetActive(false);
		FailIdenty.SetActive(false);
		FailNoName.SetActive(false);
		FailLen.SetActive(false);
		// An empty or untouched name, one shorter than nMax and one with a system symbol are
		// refused before the lookup, each with its own panel.
		if (Name == string.Empty || Name == startText)
		{
			FailNoName.SetActive(true);
			return;
		}
		if (Name.Length < nMax)
		{
			FailLen.SetActive(true);
			return;
		}
		if (!CheckName(Name))
		{
			FailWords.SetActive(true);
			return;
		}
		Debug.Log("registraction");
		PhpVersionTest.I.FindPlayer(Name);
		StartCoroutine("CheckInBase");
	}

	public IEnumerator CheckInBase()
	{
		StateWindow(false, true);
		// The wait ends as soon as FindResponce holds any non-empty text; until then the loading
		// window stays up.
		while (PhpVersionTest.I.FindResponce == string.Empty)
		{
			yield return 0;
		}
		if (PhpVersionTest.I.FindResponce == "founded")
		{
			StateWindow(true, false);
			FailIdenty.SetActive(true);
			Debug.Log("founded return");
		}
		else
		{
			StateWindow(false, true);
			Debug.Log("register him");
			PhpVersionTest.I.SetNick(Name);
		}
		StopCoroutine("CheckInBase");
	}

	private bool CheckName(string name)
	{
		string trimmed = name.Trim();
		// Each character is checked against systemSymbols, and one match rejects the name.
		// Trimming removes only outer spaces, so a name such as "Ace Pilot" still fails on its
		// inner space.
		for (int i = 0; i < trimmed.Length; i++)
		{
			if (!CheckSymbol(trimmed[i].ToString()))
			{
				return false;
			}
		}
		return true;
	}

	private bool CheckSymbol(string s)
	{
		for (int i = 0; i < systemSymbols.Length; i++)
		{
			// Both sides are one-character strings, so s matches only when it is exactly one
			// listed symbol.
			if (systemSymbols[i].ToString() == s)
			{
				return false;
			}
		}
		return true;
	}

	private void StateWindow(bool registration, bool loading)
	{
		LoadingWin.SetActive(loading);
		RegWin.SetActive(registration);
	}
}
