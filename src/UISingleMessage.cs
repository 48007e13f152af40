/*
 * Queues short timed messages and shows them through the aircraft hud's kill effect. AddMessage
 * appends a label with a two-second timer and makes the effect visible. Each FixedUpdate looks
 * only at the first queued message and counts its timer down. An expired message is removed;
 * otherwise its text is sent to the hud, and the pick sound plays the first time the message
 * becomes active. The hud is looked up by type on first use and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISingleMessageLabel
{
	private float timeOut;

	private bool active;

	private string[] label = new string[] { string.Empty, string.Empty };

	/// <summary>
	/// The timer drops by the step delta on each call and reports expiry once it reaches zero. With
	/// the 2 s timeout and 0.02 s steps, that takes 100 calls.
	/// </summary>
	public bool UpdateMessage()
	{
		timeOut -= Time.deltaTime;
		if (timeOut <= 0f)
		{
			return true;
		}
		return false;
	}

	public void SetLabel(string l, int index = 0)
	{
		label[index] = l;
	}

	public void SetTime(float t)
	{
		timeOut = t;
	}

	public string GetLabel(int index = 0)
	{
		return label[index];
	}

	public float GetTime()
	{
		return timeOut;
	}

	/// <summary>
	/// Returns true only when the flag actually changes, so the caller plays the sound once per
	/// message rather than on every step.
	/// </summary>
	public bool SetActiveStatus(bool status)
	{
		if (status != active)
		{
			active = status;
			return true;
		}
		return false;
	}
}

public class UISingleMessage : MonoBehaviour
{
	private const float MESSAGETIMEOUT = 2f;

	public static UISingleMessage instance;

	public Color defaultColor;

	public AudioClip messagePick;

	public List<UISingleMessageLabel> Stack;

	private UiPlayerAcircrafthud _hud;

	public string postfixColor = "[ffffff]";

	private UiPlayerAcircrafthud Hud
	{
		get
		{
			if (_hud == null)
			{
				_hud = FindObjectOfType<UiPlayerAcircrafthud>();
			}
			return _hud;
		}
		set
		{
			_hud = value;
		}
	}

	private void Start()
	{
		instance = this;
		SetVisible(false);
	}

	private void FixedUpdate()
	{
		if (Stack.Count <= 0)
		{
			return;
		}
		foreach (UISingleMessageLabel message in Stack)
		{
			if (message.UpdateMessage())
			{
				// The return at the end of the loop body comes right after this removal, so the
				// enumerator never advances over the changed list.
				Stack.Remove(message);
			}
			else
			{
				SetOutputLabel(message.GetLabel(0), message.GetLabel(1), message.GetTime());
				if (message.SetActiveStatus(true))
				{
					AudioPlay();
				}
			}
			if (Stack.Count == 0)
			{
				SetVisible(false);
			}
			return;
		}
	}

	public void AddMessage(string prefix)
	{
		Debug.LogError("OK 3");
		UISingleMessageLabel message = new UISingleMessageLabel();
		message.SetLabel(prefix, 0);
		message.SetTime(MESSAGETIMEOUT);
		Stack.Add(message);
		SetVisible(true);
	}

	public void SetOutputLabel(string prefix, string postfix, float a)
	{
		// The message's remaining time is written into the alpha of defaultColor.
		defaultColor.a = a;
		Debug.LogError("OK");
		if (Hud != null)
		{
			Debug.LogError("OK 2");
			Hud._killEffect.gameObject.SetActive(true);
			Hud._killEffect.StartEffect(prefix);
		}
	}

	/// <summary>
	/// Shows or hides the hud's message effect.
	/// </summary>
	public void SetVisible(bool state)
	{
		if (Hud != null)
			Hud._killEffect.gameObject.SetActive(state);
	}

	public void AudioPlay()
	{
		if (messagePick != null)
		{
			// The sound is played at the main camera's transform, so a main camera must exist
			// whenever a clip is set.
			BB_AudioSys.instance.Play(messagePick, Camera.main.transform, 0.25f, 1f, true, false);
		}
	}
}
