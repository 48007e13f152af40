using System;
using UnityEngine;

/// <summary>
/// Integer container that keeps its value XOR-ed with a random key in memory.
/// </summary>
public class SInt : IComparable<SInt>
{
	private uint _value;

	private uint _key;

	/// <summary>
	/// Gets or sets value.
	/// </summary>
	/// <value>
	/// Value.
	/// </value>
	public int Value
	{
		get
		{			
			// The stored bits are XORed with the current key.
			SecurityHelper.converter.@uint = _value ^ _key;
			return SecurityHelper.converter.@int;
		}

		set
		{
			SecurityHelper.converter.@int = value;
			// Every write draws a new key between 100000 and 999998, so the stored bits change
			// even when the same value is written again.
			_key = (uint)_random.Next(100000, 999999);
			
			_value = SecurityHelper.converter.@uint ^ _key;
		}
	}

	static readonly System.Random _random = new System.Random();

	public SInt()
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = 0;
	}

	public SInt(int startValue)
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = startValue;
	}

	#region debug
	/// <summary>
	/// Returns a string with obscuring information for debug purposes.
	/// </summary>
	public string ToDebugString()
	{
		return "value = " + Value + ", stored value = " + _value + ", key = " + _key;
	}
	#endregion

	#region CompareTo
	/// <inheritdoc/>
	public int CompareTo(SInt other)
	{
		// The difference is clamped to -1, 0 or 1.
		return Mathf.Clamp(Value - other.Value, -1, 1);
	}
	#endregion

	#region ToString
	/// <inheritdoc/>
	public override string ToString()
	{
		return Value.ToString().Trim();
	}

	/// <inheritdoc/>
	public string ToString(string format)
	{
		return Value.ToString(format);
	}
	#endregion
}
