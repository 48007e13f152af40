/// <summary>
/// T must be an enum with an int underlying type; the boxed casts to and from int throw
/// InvalidCastException for any other type.
/// </summary>
public class SEnum<T> where T : struct
{
	private uint _key;

	private uint _value;

	static readonly System.Random _random = new System.Random();

	public SEnum()
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = default(T);
	}

	public SEnum(T startValue)
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = startValue;
	}

	/// <summary>
	/// Gets or sets value.
	/// </summary>
	/// <value>
	/// Value.
	/// </value>
	public T Value
	{
		get
		{			
			SecurityHelper.converter.@uint = _value ^ _key;
			return (T)(object)SecurityHelper.converter.@int;
		}

		set
		{
			SecurityHelper.converter.@int = (int)(object)value;
			// Every write draws a new key between 100000 and 999998.
			_key = (uint)_random.Next(100000, 999999);
			
			_value = SecurityHelper.converter.@uint ^ _key;
		}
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

	#region ToString
	/// <inheritdoc/>
	public override string ToString()
	{
		return Value.ToString().Trim();
	}
	#endregion
}
