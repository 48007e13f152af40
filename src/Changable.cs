/*
 * Base class whose subclasses raise onChanged, passing themselves as argument.
 */
using UnityEngine;
using System;


public class Changable<T> where T : class
{
    public	event Action<T> onChanged;
    public void		RiseChanged() { if (onChanged != null) onChanged((T)(object)this); }
}
