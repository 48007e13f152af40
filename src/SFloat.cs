/*
 * A float kept in memory as its bit pattern XOR-ed with a random key. The value is written into
 * SecurityHelper.converter as @float, read back as @uint, and XOR-ed; the getter reverses this.
 */
using System;
using UnityEngine;

public class SFloat : IComparable<SFloat>
{
	private uint _value;

	private uint _key;

	/// <summary>
	/// Gets or sets value.
	/// </summary>
	/// <value>
	/// Value.
	/// </value>
	public float Value
	{
		get
		{			
			SecurityHelper.converter.@uint = _value ^ _key;
			return SecurityHelper.converter.@float;
		}

		set
		{
			SecurityHelper.converter.@float = value;
			// Each set draws a fresh key between 100000 and 999998, so storing the same value
			// twice leaves different stored bits.
			_key = (uint)_random.Next(100000, 999999);
			
			_value = SecurityHelper.converter.@uint ^ _key;			
		}
	}

	static readonly System.Random _random = new System.Random();

	public SFloat()
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = 0;
	}

	public SFloat(float startValue)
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
	public int CompareTo(SFloat other)
	{
		// Values within 0.00001 compare as equal; for example, 1.000001 and 1.000005 return 0.
		const float epsilon = 1E-05F;
		if (Math.Abs(Value - other.Value) > epsilon)
		{
			return Value > other.Value ? 1 : -1;
		}
		return 0;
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
