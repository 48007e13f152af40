/*
 * Every five seconds, compares the wall-clock time that has passed with the Environment.TickCount
 * milliseconds that have passed. After more than five mismatches, it loads the "cheater" scene and
 * stops checking.
 */
using UnityEngine;

public class AntiSpeedHack : MonoBehaviour
{
	private System.DateTime _olddt;

	private long _oldTick;

	private int _errorCount;

	public void Start()
	{
		_olddt = System.DateTime.Now;
		_oldTick = System.Environment.TickCount;
		InvokeRepeating("SpeedHack", 5f, 5f);
		DontDestroyOnLoad(this);
	}

	public void SpeedHack()
	{
		System.TimeSpan timeSpan = System.DateTime.Now - _olddt;
		_olddt = System.DateTime.Now;
		long ticks = System.Environment.TickCount - _oldTick;
		_oldTick = System.Environment.TickCount;
		// For example, 5000 ms of clock time allows up to 6500 ticks before this counts as one
		// error.
		if (timeSpan.TotalMilliseconds * 1.3f < ticks)
		{
			_errorCount++;
		}
		if (_errorCount > 5)
		{
			Debug.Log("SH detected");
            Application.LoadLevel("cheater");
			CancelInvoke("SpeedHack");
		}
	}
}
